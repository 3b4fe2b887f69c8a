/*
 * Places one icon per race driver on a minimap. On the first LateUpdate it fetches the driver list
 * and creates one child UITexture for each driver. On every later frame it maps each car's world x
 * and z onto the map and sets the icon's texture and size according to whether the car is the
 * player.
 */
using UnityEngine;

public class GameUI_MiniMapUI : MonoBehaviour {

    public UITexture miniMapTexture;
    public Vector2 miniMapSize = new Vector2(256, 256);

    IRDSStatistics statistics;
    IRDSCarControllerAI[] allDrivers;
    UITexture[] allIcon;

    bool load;

    public Texture playerIcon;
    public int playerIconSize;
    public Texture aiIcon;
    public int aiIconSize;
    void Load()
    {
        statistics = IRDSStatistics.mainInstance;
        allDrivers = statistics.GetAllDrivers();
        allIcon = new UITexture[allDrivers.Length];

        for (int i = 0; i < allDrivers.Length; i++)
        {
            allIcon[i] = NGUITools.AddChild<UITexture>(gameObject);
        }

        load = true;
    }
    private float terrainWidth = 1024f;
    private float terrainLength = 1024f;
    void LateUpdate()
    {

        if (!load)
        {
            Load();
        }

        if (!load)
        {
            return;
        }

        for (int i = 0; i < allDrivers.Length; i++)
        {
            IRDSCarControllerAI car = allDrivers[i];

            // If a car is null, its icon stays at its last position.
            if (car != null)
            {


                Vector2 carPosition = new Vector2(car.transform.position.x, car.transform.position.z);

                // World x and z are scaled by miniMapSize over the 1024 terrain size, with the
                // world origin at the map origin: a car at (512, 200) on a 256 map lands at (128,
                // 50).
                float mapX = miniMapSize.x * carPosition.x / terrainWidth;
                float mapY = miniMapSize.y * carPosition.y / terrainLength;
                Vector3 iconPosition = new Vector3(mapX, mapY, 0);

                if (allIcon[i] != null)
                {

                    allIcon[i].transform.localPosition = iconPosition;

                    if (car.IsPlayer)
                    {
                        allIcon[i].mainTexture = playerIcon;
                        allIcon[i].height = allIcon[i].width = playerIconSize;
                    }
                    else {
                        allIcon[i].mainTexture = aiIcon;
                        allIcon[i].height = allIcon[i].width = aiIconSize;
                    }
                }
            }
        }
    }
}
