/*
 * Plays a custom splash sequence while the MainMenu scene loads in the background. The new scene
 * activates only when the splash reports that it has finished. If the Unity splash flag is set,
 * the menu loads at once instead.
 */
using Cat.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Necro
{
    public class SplashController : MonoBehaviour
    {
        public SplashSystemConfig SplashSystemConfig;

        private SplashSystem _splashSystem;
        private AsyncOperation _asyncLoad;

        private const string SceneToLoad = "MainMenu";



        public void Start()
        {
            if (Cat.PlataformUtils.PlatformUtils.UnitySplashScreenEnabled)
                SceneManager.LoadScene(SceneToLoad, LoadSceneMode.Single);
            else
                StartCustomSplashScreen();
        }

        private void StartCustomSplashScreen()
        {
            _splashSystem = new SplashSystem(SplashSystemConfig, OnSplashFinished);
            _splashSystem.Play();

            //Preload the next scene here
            _asyncLoad = SceneManager.LoadSceneAsync(SceneToLoad, LoadSceneMode.Single);
            // Holding activation back keeps the loaded scene from replacing this one until
            // OnSplashFinished sets the flag to true.
            _asyncLoad.allowSceneActivation = false;
        }

        private void OnSplashFinished()
        {
            _asyncLoad.allowSceneActivation = true;
        }
    }
}
