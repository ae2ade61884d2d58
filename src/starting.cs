using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the menu pieces when enabled, with gameInfo appearing after a short delay.
/// </summary>
public class starting : MonoBehaviour
{
    public GameObject gameInfo, esc;

    public void OnEnable()
    {
        gameInfo.SetActive(false);
        esc.SetActive(false);
        showMenu();
    }
    void showMenu()
    {
        StartCoroutine(Show(gameInfo, 0.1f));
        StartCoroutine(Show(esc, 0f));
    }

    IEnumerator Show(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(true);
    }
    public void showStarter()
    {
        gameInfo.SetActive(true);
        esc.SetActive(true);
    }
}
