/*
 * Holds a reference to an item object and forwards queries and setup to its itembounce. Its
 * InitItem repositions and retypes the item without calling SetActive, unlike itembounce.InitItem.
 */
using UnityEngine;

public class itemcontainer : MonoBehaviour {
	
	public GameObject item;
	itembounce ssib;

	// Use this for initialization
	void Start () {
		
		ssib = item.GetComponent("itembounce") as itembounce;
	}
	
	public bool isActive() {
		return item.GetComponent<itembounce>().isActive;
	}
	
	public void InitItem(int type, Vector3 newposition) {
		
		ssib = item.GetComponent("itembounce") as itembounce;
		ssib.transform.localPosition = newposition;
		ssib.ChangeState(type);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
