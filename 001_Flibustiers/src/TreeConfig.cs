/*
 * Holds the prefab for each tree connection shape, assigned in the inspector, and maps them by
 * TreeConnectionType in Awake so callers can look up a prefab by type.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeConfig : MonoBehaviour
{
    [SerializeField, Header("Connections")]
    UnityEngine.GameObject TopConnection;
    [SerializeField]
    UnityEngine.GameObject LeftConnection;
    [SerializeField]
    UnityEngine.GameObject RightConnection;
    [SerializeField]
    UnityEngine.GameObject OneToTwoConnection;
    [SerializeField]
    UnityEngine.GameObject OneToThreeConnection;
    [SerializeField]
    UnityEngine.GameObject TwoToOneConnection;
    [SerializeField]
    UnityEngine.GameObject TwoToTwoConnection;
    [SerializeField]
    UnityEngine.GameObject TwoToThreeConnection;
    [SerializeField]
    UnityEngine.GameObject ThreeToOneConnection;
    [SerializeField]
    UnityEngine.GameObject ThreeToTwoConnection;
    [SerializeField]
    UnityEngine.GameObject ThreeToThreeConnection;

    /// <summary>
    /// Filled once in Awake; lookups made before Awake find nothing.
    /// </summary>
    readonly Dictionary<TreeConnectionType, GameObject> _connectionTypes = new Dictionary<TreeConnectionType, GameObject>();

    private void Awake()
    {
        RegisterConnectionViews();
    }

    /// <summary> Registers the connection prefabs by their connection type. </summary>
    void RegisterConnectionViews()
    {
        // Dictionary.Add throws on a duplicate key, so each TreeConnectionType may appear only
        // once here, and a second registration pass would throw.
        _connectionTypes.Add(TreeConnectionType.Top, TopConnection);
        _connectionTypes.Add(TreeConnectionType.Left, LeftConnection);
        _connectionTypes.Add(TreeConnectionType.Right, RightConnection);
        _connectionTypes.Add(TreeConnectionType.OneToTree, OneToThreeConnection);
        _connectionTypes.Add(TreeConnectionType.OneToTwo, OneToTwoConnection);
        _connectionTypes.Add(TreeConnectionType.TwoToOne, TwoToOneConnection);
        _connectionTypes.Add(TreeConnectionType.TwoToTwo, TwoToTwoConnection);
        _connectionTypes.Add(TreeConnectionType.TwoToThree, TwoToThreeConnection);
        _connectionTypes.Add(TreeConnectionType.ThreeToOne, ThreeToOneConnection);
        _connectionTypes.Add(TreeConnectionType.TreeToTwo, ThreeToTwoConnection);
        _connectionTypes.Add(TreeConnectionType.TreeToTree, ThreeToThreeConnection);
    }

    /// <summary> Returns the connection prefab for the given type, or null. </summary>
    public GameObject GetConnectionPrefab(TreeConnectionType inConnectionType)
    {
		GameObject outPrefab;
        // TryGetValue leaves outPrefab null for an unregistered type; a registered type whose
        // inspector field is empty also yields null.
        _connectionTypes.TryGetValue(inConnectionType, out outPrefab);

		return outPrefab;
    }
}
