/*
 * Asset holding a list of multi-line texts and a list of audio clips.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "RRR Assets/Text")]
public class TextSO : ScriptableObject
{
    [TextArea]
    public List<string> texts;
    public List<AudioClip> clips;
}
