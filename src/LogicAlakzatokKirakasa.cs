/*
 * Overrides the cube, position and floor click handlers with empty bodies, so those clicks do
 * nothing here.
 */
using UnityEngine;

[System.Serializable]
public class LogicAlakzatokKirakasa : Logic {
		
    public LogicAlakzatokKirakasa(){

    }    

    public override void CubeClick(GameObject @object){

    }

    public override void PositionClick(GameObject @object){

    }

    public override void FloorClick(GameObject @object){

    }

}
