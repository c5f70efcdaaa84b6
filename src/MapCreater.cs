/*
 * Places rings of copies of one tree object around the world origin at Awake. Each InstanceObj
 * call spaces createNum copies evenly on a circle of the given radius, offset by startAngle
 * degrees, scaled uniformly and parented like the source object.
 */
using UnityEngine;

public class MapCreater : MonoBehaviour {

	[SerializeField]
	GameObject m_TreeObject = null;
	[SerializeField]
	float InSideRadius  = 30.0f;
	[SerializeField]
	float OutSideRadius = 200.0f;

	void Awake()
	{
		// Every radius is an offset from InSideRadius, so changing it moves all rings together.
		InstanceObj (m_TreeObject,InSideRadius,20.0f,9,3.0f,0);
		InstanceObj (m_TreeObject,InSideRadius+10.0f,20,0,5.0f,0);
		InstanceObj (m_TreeObject,InSideRadius+30.0f,20.0f,9,7.0f,0);
		InstanceObj (m_TreeObject,InSideRadius+20.0f,20.0f,9,7.0f,2);
		InstanceObj (m_TreeObject,InSideRadius+60.0f,20,0,9.0f,1);
		InstanceObj (m_TreeObject,InSideRadius+100.0f,20.0f,9,11.0f,2);
		InstanceObj (m_TreeObject,InSideRadius+150.0f,20.0f,0,13.0f,3);

		InstanceObj (m_TreeObject,InSideRadius+45.0f,20.0f,9,9.0f,3);
		InstanceObj (m_TreeObject,InSideRadius+80.0f,20,0,11.0f,4);
		InstanceObj (m_TreeObject,InSideRadius+125.0f,20.0f,9,13.0f,5);

		InstanceObj (m_TreeObject,InSideRadius+125.0f,20.0f,0,13.0f,7);
		InstanceObj (m_TreeObject,InSideRadius+150.0f,20.0f,9,13.0f,9);
	}

	// Use this for initialization
	void Start () 
	{
	}
		
	// Update is called once per frame
	void Update () {
	}

	void InstanceObj( GameObject bObj ,float distance , float createNum , float startAngle , float scale ,float y = 0){

		for( int i = 0; i < createNum; ++i )
		{
			// Twenty copies with startAngle 9 sit at 9°, 27°, 45° and so on; Sin gives x and Cos
			// gives z, so 0° points along +z.
			float angle = 360.0f / createNum * i + startAngle;
			float radian = angle * Mathf.Deg2Rad;

			float PosX = Mathf.Sin(radian) * distance;
			float PosZ = Mathf.Cos(radian) * distance;
			float posY;
			// With y at 0, odd-indexed copies rise by 0.4 × scale, e.g. 1.2 for scale 3; otherwise
			// every copy sits y above the source object.
			if( y == 0 ){
				posY = bObj.transform.position.y + scale * 0.4f *( i % 2 );
			}else{
				posY = y + bObj.transform.position.y;
			}

			GameObject treeObj = Instantiate (bObj , new Vector3(PosX, posY, PosZ) ,Quaternion.identity) as GameObject;
			treeObj.transform.localScale = new Vector3 (scale, scale, scale);
			treeObj.transform.parent = bObj.transform.parent;


			treeObj.isStatic = true;
			treeObj.gameObject.SetActive (true);
		}
	}
}
