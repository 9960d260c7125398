// Stand-in for the minimap package: no map is drawn; the map and its marker hold what they point at.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
    public override string ToString() => "bl_MiniMap target=" + m_Target?.name;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public Transform Target;
    public override string ToString() => "bl_MiniMapItem target=" + Target?.gameObject.name;
}
