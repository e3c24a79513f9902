/*
 * Holds inspector references to an army count label and its background sprite.
 */
using UnityEngine;

public class ArmyStorage : LGClass {
    public UILabel armyNum;
    public UISprite spriteBg;
}
