/*
 * Holds the current mission for other scripts through a static instance set in Awake, and in Start
 * gives the scene a dark night look for Mission3.
 */
using UnityEngine;

public class MissionAI : MonoBehaviour
{
    public static MissionAI instance;
    public GameObject ootiCamera;
    public Mission mission;

    [Header("Only for Mission 3")]
    public Light dirLight;
    public Material nightMode;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        switch (mission)
        {
            case Mission.Mission1:
                print("Mission 1 Start");
                break;
            // Lowers the directional light to 0.1, swaps the skybox and blacks out the ambient sky
            // colour; the RenderSettings changes are global.
            case Mission.Mission3:
                dirLight.intensity = 0.1f;
                RenderSettings.skybox = nightMode;
                RenderSettings.ambientSkyColor = Color.black;
                break;
        }

        print("******* Level NO : "+Preferences.Instance.Level);

    }

    /// <summary>
    /// Only logs completion for Mission1 and Mission2; other missions do nothing.
    /// </summary>
    public void MissionDone()
    {
        switch (mission)
        {
            case Mission.Mission1:
                print("Mission 1 Done");
                break;
            case Mission.Mission2:
                print("Mission 2 Done");
                break;
        }
    }
}
