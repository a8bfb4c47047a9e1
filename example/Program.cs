// Plays the Unity engine's part: makes a GameObject with a GameControl and sends it the engine's calls
using UnityEngine;

GameObject gameObject = new GameObject();
gameObject.AddComponent<GameControl>();
gameObject.SendMessage("Awake");
gameObject.SendMessage("Start");
gameObject.SendMessage("OnApplicationPause");
gameObject.SendMessage("OnApplicationQuit");
