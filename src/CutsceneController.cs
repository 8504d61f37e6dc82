/*
 * Plays one cutscene at a time from a copied asset. While it runs, the listed UI and the game menu
 * are hidden, every active GTAThirdPersonCharacter is deactivated, and Escape skips it. The
 * CutsceneFinished callback destroys the copy and the cutscene UI, then restores what was hidden.
 * Cutscene items use the static Instance to move or turn the player.
 */
using CinemaDirector;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class CutsceneController : MonoBehaviour {

    public Cutscene[] cutscenes;
    private CutsceneUI cutsceneUI;
    public RectTransform[] UIToHide;

    private Camera playCamera;
    private Cutscene currentCutscene;
    public Cutscene CurrentCutscene { get { return currentCutscene; } }
    public static CutsceneController Instance;
    private GameObject player;
    private GTAThirdPersonCharacter[] activeCharacters;
    public bool cutsceneOnStart = false;
    public int startCutsceneID = 0;
    private Canvas gameMenuCanvas;

    private void Awake()
    {
        Instance = this;
    }

	void Start () {
		// A missing CurQuest key reads as 0, so a new game plays the start cutscene.
		if(cutsceneOnStart && PlayerPrefs.GetInt("CurQuest", 0) == 0)
        {
            PlayCutscene(startCutsceneID);
        }
        gameMenuCanvas = GameMenu.Instance.GetComponent<Canvas>();
        playCamera = Camera.main;
	}
	
	void Update () {

        if (currentCutscene == null)
            return;

        // The menu is disabled again every frame during playback, so anything that re-enables it
        // is overridden until the cutscene ends.
        gameMenuCanvas.enabled = false;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SkipCutscene();
        }
	}

    public void PlayCutscene(int index)
    {
        // Indices at or above the array length are ignored.
        if (index >= cutscenes.Length)
            return;
        PlayCutscene(cutscenes[index]);
    }

    public void PlayCutscene(Cutscene cutscene)
    {
        if (currentCutscene != null)
            return;
        currentCutscene = Instantiate(cutscene);
        currentCutscene.Optimize();
        for (int i = 0; i < UIToHide.Length; i++)
        {
            UIToHide[i].gameObject.SetActive(false);
        }
        activeCharacters = FindObjectsOfType<GTAThirdPersonCharacter>();
        // The player is looked up before characters are deactivated, since a tag lookup finds only
        // active objects, in case the player is among them.
        player = GameObject.FindGameObjectWithTag("Player");
        if(activeCharacters.Length > 0 )
        {
            foreach(var c in activeCharacters)
            {
                c.gameObject.SetActive(false);
            }
        }
        currentCutscene.CutsceneFinished += OnFinishedCutscene;
        currentCutscene.Play();
        cutsceneUI = CutsceneUI.Instance;
    }

    public void SkipCutscene()
    {
        currentCutscene.Skip();
    }

    void OnFinishedCutscene(object sender, CutsceneEventArgs e)
    {
        Destroy(cutsceneUI.gameObject);
        Destroy(currentCutscene.gameObject);
        currentCutscene = null;
        for (int i = 0; i < UIToHide.Length; i++)
        {
            UIToHide[i].gameObject.SetActive(true);
        }
        gameMenuCanvas.enabled = true;
        if (activeCharacters.Length > 0)
        {
            foreach (var c in activeCharacters)
            {
                // Characters destroyed during the cutscene compare equal to null and are skipped.
                if(c != null)
                    c.gameObject.SetActive(true);
            }
        }
    }

    public void SetPlayerPosition(Vector3 targetPosition)
    {
        player.transform.position = targetPosition;
    }

    public void SetPlayerRotation(Quaternion targetRotation)
    {
        player.transform.rotation = targetRotation;
    }
}
