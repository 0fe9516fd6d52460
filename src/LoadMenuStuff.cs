/*
 * Destroys the AdMob banner, creates each listed prefab that has no same-named object in the scene
 * and names the copy to match, then removes itself.
 */
using UnityEngine;

public class LoadMenuStuff : MonoBehaviour {
	
	public GameObject[] 	m_goLoads = new GameObject[0];
	
	// Use this for initialization
	void Awake () { 
	
		AdMobAndroid.destroyBanner();
		Load();
	}
	
    void Load()
    {
		
		for(int i =0; i< m_goLoads.Length; i++)
		{
			if(GameObject.Find( m_goLoads[i].name) == null)
			{
				GameObject go = Instantiate(m_goLoads[i]) as GameObject;
				go.name=m_goLoads[i].name;
			}
		}
		Destroy(gameObject);
		
	}
	
}
