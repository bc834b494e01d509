/*
 * Writes the object's name to the console each time OnClick is called.
 */
using UnityEngine;

[System.Serializable]
public class Messager : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log(gameObject.name);
    }
}
