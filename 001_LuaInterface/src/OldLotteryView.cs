/*
 * Rolls two physics dice: the roll button pushes each die in a random planar direction and starts
 * its roll, and three seconds later Update stops them and puts their rigidbodies to sleep. isRoll
 * and startTime carry the roll from the click handler to Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OldLotteryView : DNWindow 
{
    #region public field declaration
    // Button references
    public GameObject CloseButton;
    public DiceController dice1;
    public DiceController dice2;
    public GameObject RollButton;
    public GameObject RollAgain;
    
    public GameObject Frame;
    public List<GameObject> PrizesButtons;
    /// <summary>
    /// Length of the push applied to each die; only its direction is random.
    /// </summary>
    public float force = 6000f;
    #endregion


    List<Vector3> pathPoints1;
    List<Vector3> pathPoints2;
    int positionIndex1;
    int positionIndex2;
	bool isRoll = false;
    float startTime;
    // Use this for initialization
    void Start () 
    {
        UIEventListener.Get(CloseButton).onClick = CloseButtonOnClickHandler;
        UIEventListener.Get(RollButton).onClick = RollButtonOnClickHandler;
        UIEventListener.Get(RollAgain).onClick = AgainButtonOnClickHandler;
        isRoll = false;
        NGUITools.SetActive(RollAgain, false);
        Show(true);
    }

    // Update is called once per frame
    void Update () {
        // Once three seconds pass, Stop is called with 1 for the first die and 2 for the second.
        if (isRoll && Time.time - startTime > 3f)
        {
            dice1.Stop(1);
            dice2.Stop(2);
            dice1.rigidbody.Sleep();
            dice2.rigidbody.Sleep();
            isRoll = false;
        }
    }

    private void CloseButtonOnClickHandler(GameObject target)
    {
        Show(false);
    }

    void RollButtonOnClickHandler(GameObject target)
    {        
        isRoll = true;
        startTime = Time.time;
        positionIndex1 = 0;
        positionIndex2 = 0;
        AddForceToDices();
        dice1.Roll();
        dice2.Roll();
        
    }

    void AgainButtonOnClickHandler(GameObject target)
    {

    }

    private void AddForceToDices()
    {
        Vector2 tempVec = UnityEngine.Random.insideUnitCircle;
        // Dividing by the magnitude keeps only the direction, so every push has length force, e.g.
        // 6000 in the x-y plane.
        tempVec = tempVec / tempVec.magnitude * force;
        dice1.rigidbody.AddForce(new Vector3(tempVec.x, tempVec.y, 0));
        tempVec = UnityEngine.Random.insideUnitCircle;
        tempVec = tempVec / tempVec.magnitude * force;
        dice2.rigidbody.AddForce(new Vector3(tempVec.x, tempVec.y, 0));
    }
}
