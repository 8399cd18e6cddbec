/*
 * Empty component base class, extended by rank rows such as UIIconRank.
 */
using UnityEngine;

public class ScrollViewDataProvider : MonoBehaviour
{

}
