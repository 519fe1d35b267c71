/*
 * Unity component exposing an appManager GameObject field; its Start method does nothing.
 */
using Cat.SingletonPattern;
using UnityEngine;

#pragma warning disable 618

public class MainMenuScript : MonoBehaviour
    {
        public GameObject appManager;
        // Use this for initialization
        void Start()
        {
        }
        
    }
