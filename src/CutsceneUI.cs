/*
 * Cutscene overlay with a skip button and typewriter text. Instance reuses an object already in
 * the scene or creates one from the CutsceneUI prefab in Resources. PrintText starts typing, and
 * ResetText stops it and clears the label.
 */
using CinemaDirector;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CutsceneUI : MonoBehaviour
{
    [SerializeField]
    private Text _cutsceneText;

    public static CutsceneUI Instance {
        get {
            // Unity's null check also treats a destroyed instance as missing, so a new one is
            // found or created.
            if (_instance == null)
            {
                var foundInstance = FindObjectOfType<CutsceneUI>();
                if (foundInstance != null)
                {
                    _instance = foundInstance;
                }
                else
                {
                    var prefab = Resources.Load<CutsceneUI>(PREFAB_NAME);
                    _instance = Instantiate(prefab);
                }
            }
            return _instance;
        }
    }

    private const string PREFAB_NAME = "CutsceneUI";
    private static CutsceneUI _instance;

    private Coroutine textCoroutine;

    public void SkipButton_OnClick()
    {
        CutsceneController.Instance.SkipCutscene();
    }

    public void PrintText(string text, float speed)
    {
        // Only the latest coroutine handle is kept, so ResetText stops only the newest print.
        textCoroutine = StartCoroutine(PrintMessage(text, speed));
    }

    public void ResetText()
    {
        if(textCoroutine != null)
        {
            StopCoroutine(textCoroutine);
            textCoroutine = null;
        }
        _cutsceneText.text = string.Empty;
    }

    IEnumerator PrintMessage(string message, float speed)
    {
        _cutsceneText.text = string.Empty;
        message = XLocalization.Get(message);
        StringBuilder s = new StringBuilder();
        for (int i = 0; i < message.Length; i++)
        {
            s.Append(message[i]);
            _cutsceneText.text = s.ToString();
            // One character appears every 1/speed seconds: speed 20 gives 0.05 s each, so 40
            // characters take about 2 s; speed must be positive.
            yield return new WaitForSeconds(1 / speed);
        }
        yield return null;
    }
}
