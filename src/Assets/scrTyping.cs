using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scrTyping : MonoBehaviour
{
    Text display;
    string paragraph;
    public float typeDelay = 0.015f;
    public List<GameObject> Options = new List<GameObject>();

    //Speech noises
    char[] vowels = ("aeiou").ToCharArray();
    public List<AudioSource> Speech = new List<AudioSource>();
    /// <summary>
    /// Awake reads the text set in the editor before the first frame, clears it and types it back.
    /// StartCoroutine by name needs the string to match the method.
    /// </summary>
    void Awake()
    {
        display = GetComponent<Text>();
        paragraph = display.text;          
        display.text = "";
        StartCoroutine("TypeWrite");
    }
    
    IEnumerator TypeWrite()
    {
        foreach (char letter in paragraph)
        {
            display.text += letter;

            //This is a for loop here to cycle through the vowels to have the right index for the audio clip
            //because it is not included in loop
            for(int i = 0; i < vowels.Length; i++)
            {
                if (vowels[i] == letter)
                {
                    Speech[i].Play();
                    Debug.Log(letter);
                }
            }

            // Every character waits, spaces included. For example, 100 characters at 0.015 take at
            // least 1.5 seconds.
            yield return new WaitForSeconds(typeDelay);
        }

        // Options appear only after the whole paragraph has been typed.
        foreach(GameObject buttons in Options)
        {
            buttons.SetActive(true);
        }
    }
}
