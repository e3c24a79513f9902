    /*
     * Plain holders pairing soldier game objects with their sprite scripts, ids and index.
     */
    using UnityEngine;



class ArmyStorageInfo
{
    public GameObject soldier;
    public UISprite spr_g;
    public SoldierSprite soldierScirpt;
    public int soliderId;
    public int index;
}

class MoveInfo
{
    public GameObject moveObject;
    public SoldierSprite moveScirpt;
}
