/*
 * Only exposes the m_StageBtnPosMarkerAry transform array to the inspector and has no logic.
 */
using UnityEngine;

public class UIWorldSceneRoot : MonoBehaviour
{
    public Transform[] m_StageBtnPosMarkerAry;
}
