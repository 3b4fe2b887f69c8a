using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Labels over objects in the race. Each is copied from a template the first time its name is
/// shown, and follows its target through Cyvotor_UIFollowObject.
/// </summary>
public class HUDRoot : MonoBehaviour
{
    static HUDRoot inter;

    public List<GameObject> templates = new List<GameObject>();
    Dictionary<string, Cyvotor_UIFollowObject> huds = new Dictionary<string, Cyvotor_UIFollowObject>();

    void Awake()
    {
        inter = this;
    }

    public static void ShowHUD(Transform target, float height, string text, string hudName, int template)
    {
        Cyvotor_UIFollowObject hud;
        if (!inter.huds.TryGetValue(hudName, out hud))
        {
            GameObject hudObj = Instantiate(inter.templates[template]) as GameObject;
            hudObj.name = hudName;
            hudObj.transform.parent = inter.transform;
            hud = hudObj.GetComponent<Cyvotor_UIFollowObject>();
            inter.huds.Add(hudName, hud);
        }
        hud.GetComponent<UILabel>().text = text;
        hud.SetTarget(target, height);
    }

    public static void HidHUD(string hudName)
    {
        Cyvotor_UIFollowObject hud;
        if (inter.huds.TryGetValue(hudName, out hud))
        {
            hud.Hide();
        }
    }
}
