/*
 * Replays a Text component's starting string one character at a time, playing the assigned clip
 * while typing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
public class ObjectiveTextTyper : MonoBehaviour
{
    Text textComp;
    string whatText;
    AudioSource source;
    public AudioClip clip;
    public float letterSpeed = 0.05f;
    // Use this for initialization
    void Start()
    {
        textComp = GetComponent<Text>();
        // Reuses an existing AudioSource or adds one, so source is set before typing starts.
        if (GetComponent<AudioSource>() != null)
        {
            source = GetComponent<AudioSource>();
        }
        else
        {
            gameObject.AddComponent<AudioSource>();
            source = GetComponent<AudioSource>();
        }
        // Captures the full text before TypeText clears the label.
        whatText = textComp.text;
        StartCoroutine(TypeText());
        
    }
    IEnumerator TypeText()
    {
        textComp.text = string.Empty;
        foreach (char letter in whatText.ToCharArray())
        {
            // The clip is only restarted once the previous play has finished, so sounds do not
            // stack on every letter.
            if (!source.isPlaying)
            {
                source.PlayOneShot(clip);
            }
            textComp.text += letter;
            yield return new WaitForSeconds(letterSpeed);
        }
    }
}
