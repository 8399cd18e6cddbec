/*
 * Gathers game-wide tuning constants as static readonly fields, so they can be read without a
 * MonoBehaviour instance in the scene.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {
	public static readonly int COST_LIMIT = 10;
    public static readonly float TIME_SCALE = 1.5f;
    public static readonly float TIME_LIMIT = 15.0f;
    public static readonly int ACTION_POINT_LIMIT = 9;
    public static readonly int DICE_FACE = 6;
    public static readonly int REQUEST_RANDOM_COUNT = 4;
    public static readonly int BONUS_STAGE_COUNT = 8;
    public static readonly int ADV_RANK_BASE = 5;
}
