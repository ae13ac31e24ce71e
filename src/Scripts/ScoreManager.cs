/*
 * Publishes its stepNumber counter through Instance, set by the latest Awake.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;
    //已经叠好的层数
    public int stepNumber;

    private void Awake()
    {
        Instance = this;
    }
}
