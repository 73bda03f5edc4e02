/*
 * Drives the lose panel: the again button pulses between scales 1.4 and 1, and clicking it hides
 * the game panel and this panel and shows the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Lose : MonoBehaviour
{
    Button Again;

    GameObject PlayGameInterface;
    GameObject UIStartInterface;

    float AgainTime = 0;

    void Awake()
    {
        Again = transform.Find("again").GetComponent<Button>();
        Again.onClick.AddListener(PlayAgainGame);

        PlayGameInterface = transform.parent.Find("PlayGame").gameObject;
        UIStartInterface = transform.parent.Find("UIStart").gameObject;
    }

    void Update()
    {
        // One pulse cycle is 0.4 s: enlarged past 0.2 s, restored past 0.4 s. The reset drops any
        // leftover frame time, e.g. 0.41 s restarts at 0.
        AgainTime += Time.deltaTime;

        if (AgainTime > 0.2)
        {
            Again.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
        if (AgainTime > 0.4)
        {
            Again.transform.localScale = new Vector3(1f, 1f, 1f);
            AgainTime = 0;
        }
    }

    void PlayAgainGame()
    {
        PlayGameInterface.SetActive(false);
        UIStartInterface.SetActive(true);
        gameObject.SetActive(false);
    }
}
