/*
 * Plain data holders for shared state. sCardHandInfo pairs a card prefab with a damage value and
 * logs every assignment to it.
 */
using UnityEngine;

public class TDLevelInfo
{
    
    public int PlayedCount { get; set; }
}

public struct sBossHealth
{
    public eBossRound Boss { get; set; }
    public int Health { get; set; }
}

public struct sCardHandInfo
{
    public GameObject Prefab { get; set; }

    private int m_Damage;
    /// <summary>
    /// -1 for buff
    /// </summary>
    public int Damage
    {
        get => m_Damage;
        set
        {
            Debug.Log($"ASSIGNING TO DAMAGE VALUE: {value}");
            m_Damage = value;
        }
    }
}
