using UnityEngine;

/// <summary>
/// Shows what a harvest brought as a short-lived icon and amount over the building, rising and then
/// gone after showTime. go_Effect is the effect prefab, holding a UISprite and a UILabel.
/// </summary>
public class HarvestEffectScript : LGClass
{
    public GameObject go_Effect;
    public float showTime = 1.5f;

    static HarvestEffectScript instance;

    public static HarvestEffectScript GetInstance()
    {
        if (instance == null)
        {
            instance = (HarvestEffectScript)FindObjectOfType(typeof(HarvestEffectScript));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
    }

    /// <summary>
    /// type 5 is a finished upgrade (no amount); otherwise soldierId, when set, picks the icon.
    /// </summary>
    public void ShowEffect(Vector3 position, int type, int soldierId, int num)
    {
        string icon = null;
        if (type == 5)
        {
            icon = GameBaseConfig.Scene_GainIcon[(int)GainIconType.Upgrade];
        }
        else if (soldierId > 0)
        {
            icon = IconHelper.GetSoldierIconByID(soldierId);
        }
        Show(position, icon, num > 0 ? "+" + num : string.Empty, 0);
    }

    /// <summary>
    /// Slave work brings gold and food.
    /// </summary>
    public void ShowSlaveWorkEffect(Vector3 position, int gold, int food)
    {
        Show(position, IconHelper.goldIconName, "+" + gold, 0);
        Show(position, IconHelper.foodIconName, "+" + food, -40);
    }

    private void Show(Vector3 worldPosition, string icon, string text, float offsetY)
    {
        CameraManager cm = CameraManager.GetInstance();
        // The same mapping as the building labels: scene viewport point onto the UI camera.
        Vector3 viewPoint = cm.camera.WorldToViewportPoint(worldPosition);
        viewPoint.z = 0;
        GameObject go = NGUITools.AddChild(gameObject, go_Effect);
        go.transform.position = cm.MyUICamera.ViewportToWorldPoint(viewPoint);
        Vector3 start = go.transform.localPosition + new Vector3(0, offsetY, 0);
        start.z = 0;
        go.transform.localPosition = start;

        UISprite sprite = go.GetComponentInChildren<UISprite>();
        if (sprite != null)
        {
            sprite.enabled = icon != null;
            if (icon != null)
            {
                sprite.spriteName = icon;
            }
        }
        UILabel label = go.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
        TweenPosition.Begin(go, showTime, start + new Vector3(0, 80, 0));
        Destroy(go, showTime);
    }
}
