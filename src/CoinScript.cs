/*
 * Mirrors Globals.coinscollected into a text mesh, rewriting the text only when the count changes.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
	public TextMesh coins;

	private int coincount;

	void Start () {
		coins.text = "\n" + "0";
		coincount = Globals.coinscollected;
	}
	
	void Update () {
		if(Globals.coinscollected != coincount){
			coincount = Globals.coinscollected;
			coins.text = "\n" + Globals.coinscollected;
		}
	}
}
