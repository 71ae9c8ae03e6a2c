/*
 * Covers scene changes with a fading overlay and listens to the three SceneSwitchEventHandler
 * events only while enabled. A full switch fades the CanvasGroup in, unloads the active scene,
 * loads the target additively and makes it active, then fades out. The enter and exit events only
 * fade the overlay and toggle the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceenSwitchUI : MonoBehaviour
{
    public CanvasGroup UI;
    public Camera camera;



    void OnEnable()
    {
        SceneSwitchEventHandler.SwitchScenes += OnSwitchScenes;

        SceneSwitchEventHandler.EnterSwitch += EnterSwitchScenes;

        SceneSwitchEventHandler.ExitSwitch += ExitSwitchScenes;
    }


    void OnDisable()
    {
        SceneSwitchEventHandler.SwitchScenes -= OnSwitchScenes;

        SceneSwitchEventHandler.EnterSwitch -= EnterSwitchScenes;

        SceneSwitchEventHandler.ExitSwitch -= ExitSwitchScenes;
    }

    private void EnterSwitchScenes(int targetScene)
    {
        StartCoroutine(EnterSwitch(targetScene));
    }
    private void ExitSwitchScenes(int targetScene)
    {
        StartCoroutine(ExitSwitch(targetScene));
    }

    private void OnSwitchScenes(int targetScene, bool isOpenSolutionLibrary)
    {
        // A switch requested while one is running is dropped, not queued; the flag is cleared at
        // the end of SwitchScenes.
        if (!hastCoroutine)
        {
            hastCoroutine = true;
            StartCoroutine(SwitchScenes(targetScene, isOpenSolutionLibrary));
        }

    }

    public IEnumerator EnterSwitch(int targetScene)
    {

        camera.gameObject.SetActive(true);
        // Sorting order 4 raises the overlay canvas during the transition, and -1 sends it back.
        UI.GetComponentInParent<Canvas>().sortingOrder = 4;

        yield return Fade(1.0f);
    }



    public IEnumerator ExitSwitch(int targetScene)
    {


        camera.gameObject.SetActive(false);
        UI.GetComponentInParent<Canvas>().sortingOrder = -1;


        yield return Fade(0.0f);
    }



    private bool hastCoroutine = false;

    private IEnumerator SwitchScenes(int targetScene, bool isOpenSolutionLibrary)
    {
        // If the overlay is already shown, for example after EnterSwitch, it waits one second
        // instead of fading in again.
        if (UI.alpha == 0)
        {
            camera.gameObject.SetActive(true);
            UI.GetComponentInParent<Canvas>().sortingOrder = 4;
            yield return Fade(1.0f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        yield return SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene()); //卸载原有的场景

        yield return LoadSceneSetActive(targetScene);

        yield return Fade(0.0f);
        UI.GetComponentInParent<Canvas>().sortingOrder = -1;
  		camera.gameObject.SetActive(false);
        if (targetScene == (int)ScenesType.Resource && isOpenSolutionLibrary)
        {
            UIManger.Instance.OpenPanel<PersonHomePanel>().SolutionStoreBtn.isOn = true;
        }

        hastCoroutine = false;
    }



    private IEnumerator LoadSceneSetActive(int sceneIndex)
    {
        //加载下一个场景
        yield return SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);
        // The scene just loaded additively is the last in the list; making it active means the
        // next switch unloads it.
        SceneManager.SetActiveScene(SceneManager.GetSceneAt(SceneManager.sceneCount - 1));
    }

    private IEnumerator Fade(float targetAlpha)
    {
        // Input behind the overlay is blocked only while the fade runs.
        UI.blocksRaycasts = true;
        // Alpha moves 1 per second, so a full fade from 0 to 1 takes about a second; MoveTowards
        // stops exactly on the target, which ends the loop.
        float speed = 1f;
        while (!Mathf.Approximately(UI.alpha, targetAlpha))
        {
            UI.alpha = Mathf.MoveTowards(UI.alpha, targetAlpha, speed * Time.deltaTime);
            yield return null;
        }
        UI.blocksRaycasts = false;
    }

}
