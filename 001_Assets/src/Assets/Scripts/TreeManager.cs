/*
 * Handles Across by moving this object to the Trees transform's position.
 */
using UnityEngine;
using ALSARIX.Model;

public class TreeManager : Obstacle {
	public Transform Trees;

	public override void Across(){
        transform.position = Trees.position;
	}
}
