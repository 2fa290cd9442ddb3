using UnityEngine;

///<summary>
///Health Management
///Keeps Track of the agent's health
///</summary>
public class HealthManager : MonoBehaviour
{
    public int maxHealth;

    ///<summary>
    /// the current health of the agent health(int)
    ///</summary>
    public int health;

    /// <summary>
    /// Whatever health is set in the inspector becomes the maximum.
    /// </summary>
    void Start ()
    {
        maxHealth = health;
    }
}
