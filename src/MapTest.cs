/*
 * Scatters copies of two template objects across a flat ring around the world origin when the
 * component wakes. Each copy gets a random distance between the two radii and a random angle, and
 * keeps its template's height, scale and parent.
 */
using UnityEngine;

public class MapTest : MonoBehaviour
{
    [SerializeField]
        GameObject baseObj;
    [SerializeField]
        GameObject baseObj2;

    [SerializeField]
        float InSideRadius = 30.0f;
    [SerializeField]
        float OutSideRadius = 200.0f;

    [SerializeField]
        float MaxNum = 1000.0f;

    void Awake()
    {
        // Copies are made in pairs, so with MaxNum 1000 the loop runs 500 times for 1000 copies. A
        // fractional pair count rounds up: 5 gives 2.5 and three passes.
        float _ColNum = MaxNum / 2;
        for(int i = 0; i < _ColNum;i++)
        {
            InstanceObj(baseObj);
            InstanceObj(baseObj2);

        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void InstanceObj(GameObject bObj)
    {
        float _Radius = UnityEngine.Random.Range(InSideRadius, OutSideRadius);
        float _Rad = UnityEngine.Random.Range(1.0f, 360.0f);
        // Sine gives x and cosine gives z, so the point lies _Radius from the origin in the XZ
        // plane.
        float _x = Mathf.Sin(_Rad * Mathf.Deg2Rad) * _Radius;
        float _z = Mathf.Cos(_Rad * Mathf.Deg2Rad) * _Radius;
        GameObject _Genarate = Instantiate(bObj, new Vector3(_x, bObj.transform.position.y, _z), Quaternion.identity) as GameObject;
        _Genarate.transform.localScale   = bObj.transform.localScale;
        _Genarate.transform.parent       = bObj.transform.parent;
        _Genarate.isStatic = true;
        // The copy is switched on even if its template is inactive.
        _Genarate.gameObject.SetActive(true);
    }
}
