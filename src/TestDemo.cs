using UnityEngine;

/// <summary>
/// Debug overlay that shows the money and adds 20000 to it.
/// </summary>
public class TestDemo : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.Label(PlayerData.money.ToString());
        if (GUILayout.Button("20000Money"))
        {
            // Writes straight to the PlayerPrefs key and then reloads, so PlayerData.money picks
            // up the new sum.
            PlayerPrefs.SetInt("PlayerMoney", 20000 + PlayerData.money);
            PlayerData.Load();
        }
        GUILayout.EndVertical();
    }
}
