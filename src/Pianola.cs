using System.Collections;
using UnityEngine;

/// <summary>
/// Game two's row of lights, played one light at a time from the maps.
/// </summary>
public class Pianola : MonoBehaviour
{
    [System.Serializable]
    public struct LightMap
    {
        public int[] lights; // light indices in the order they are played
    }

    public GameObject[] lights;
    public LightMap[] maps;
    public int index, currentMapIndex;

    public void DisableLights()
    {
        foreach (var light in lights)
        {
            light.SetActive(false);
        }
    }

    public void CallLightsCR()
    {
        StartCoroutine(Lights());
    }

    IEnumerator Lights()
    {
        while (!GameController.instance.gameEnded)
        {
            DisableLights();
            lights[maps[currentMapIndex].lights[index]].SetActive(true);
            index++;
            // At a map's end, go on to the next map; after the last, back to the first.
            if (index >= maps[currentMapIndex].lights.Length)
            {
                index = 0;
                currentMapIndex = (currentMapIndex + 1) % maps.Length;
            }
            yield return new WaitForSeconds(UIManager.instance.robotPianola.delayForGameTwoLights);
        }
    }
}
