/*
 * When its collider is clicked, closes the message through GeneralGUI on _GameManager, or on
 * _MainMenu if no _GameManager exists, then plays the close sound if sound is on.
 */
using UnityEngine;

[System.Serializable]
public class MessageTemplate : MonoBehaviour
{
    public Transform border;
    public Transform background;
    public tk2dTextMesh titleMesh;
    public tk2dTextMesh textMesh;
    public BoxCollider col;

    public AudioClip winSFX;
    public AudioClip openSFX;
    public AudioClip closeSFX;

    public void OnMouseUpAsButton() 
    {
        // Find returns null when no active _GameManager exists, which selects the _MainMenu object
        // instead.
        if(GameObject.Find("_GameManager"))
	    {
            StartCoroutine(((GeneralGUI)GameObject.Find("_GameManager").GetComponent(typeof(GeneralGUI))).CloseMessage()); 
	    }
	    else
	    {
            StartCoroutine(((GeneralGUI)GameObject.Find("_MainMenu").GetComponent(typeof(GeneralGUI))).CloseMessage());
	    }


        if(closeSFX && PlayerPrefsX.GetBool("Sound"))
        {
            AudioSource.PlayClipAtPoint(closeSFX, Camera.main.transform.position);
        }
    }
}
