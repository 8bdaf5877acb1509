/*
 * Scroll list entry that shows an alliance banner sprite and, when clicked, passes the id given to
 * SetInfo back to the callback given with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AllianceBannerScrollItem : MonoBehaviour
{
    [SerializeField] private Image image;
    
    private Action<int> _onClickAction;
    private int _id;

    public void SetInfo(int id, AsyncSprite sprite, Action<int> OnClickAction)
    {
        _id = id;
        _onClickAction = OnClickAction;
        
        if (image != null)
        {
            AsyncImageUtils.Set(image, sprite);
        }
    }

    /// <summary>
    /// Does nothing until SetInfo has supplied a callback.
    /// </summary>
    public void OnClick()
    {
        if (_onClickAction != null)
        {
            _onClickAction(_id);
        }
    }
}
