/*
 * Fills a UISlider from 0 to 1 and, when it is full, loads scene index 1 and calls the native
 * StartLoad entry point. Awake needs a child named LoadMapSece holding the slider.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
public class StartLoadScene : MonoBehaviour
{
    private float Percentum;
    private GameObject slider;
    [DllImport("kira", EntryPoint = "StartLoad")]
    private static extern void StartLoad();
    void Awake()
    {
        slider = transform.Find("LoadMapSece").gameObject;
        slider.GetComponent<UISlider>().value = 0;
        Percentum = slider.GetComponent<UISlider>().value;
    }
    void Update()
    {
        if (Percentum < 1)
        {
            // At 0.1 per second the bar fills in about ten seconds; Percentum mirrors the slider
            // value.
            slider.GetComponent<UISlider>().value += Time.deltaTime * 0.1f;
            Percentum = slider.GetComponent<UISlider>().value;
        }
        if (Percentum >= 1)
        {
            // Once full this runs once: the script then stops updating until the scene changes.
            StartLoad_();
            enabled = false;
        }
    }
    private void StartLoad_()
    {
        SceneManager.LoadScene(1);
        StartLoad();
    }
    private void OnMouseDown(string talk)
    {

    }
}
