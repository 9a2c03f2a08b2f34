using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The art of one board prefab ("board1", "board2", ...): the checker images, standing and lying
/// in a collection area ("yan").
/// </summary>
public class BoardAssets : MonoBehaviour
{
    public Image pul_dark;
    public Image pul_light;
    public Image pul_yan_dark;
    public Image pul_yan_light;
}
