/*
 * Serializable UnityEvents let the Inspector wire listeners that take an EnnemieEtatManager or a
 * GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MyTransformEvent : UnityEvent<EnnemieEtatManager> { }
[System.Serializable]
public class MyGameObjectEvent : UnityEvent<GameObject> { }
