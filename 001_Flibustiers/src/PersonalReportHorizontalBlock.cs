/*
 * Report block with a header text and a container Transform exposed through Container, which
 * callers use to parent their own child items.
 */
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using UnityEngine.UI;

using Text = UnityEngine.UI.Text;

public class PersonalReportHorizontalBlock : MonoBehaviour
{
    [SerializeField] private Text _textHeader;
    [SerializeField] private Transform _container;

    public Transform Container
    {
        get { return _container; }
    }

    public void Init(string header)
    {
        _textHeader.text = header;
    }
}
