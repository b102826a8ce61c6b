/*
 * Holds one inspector-set rank value for a PVP result.
 */
using UnityEngine;

public class MainPVPResult : MonoBehaviour {

	public int Rank;

}
