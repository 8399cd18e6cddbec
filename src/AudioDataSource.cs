/*
 * Holds an editable list of audio clips on a scene object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioDataSource : MonoBehaviour
{
    public List<AudioClip> m_SoundSourceList = new List<AudioClip>();
}
