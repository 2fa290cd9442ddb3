/*
 * Decides the level's outcome when this object first touches scene geometry, by trigger or by
 * collision. Names matching the listed pine, birch or hut objects fail the level. Any other name
 * containing "SM_" plays the landing trigger, hides the parachute model and completes the level.
 * The _b_IsLanded flag makes only the first matching contact count.
 */
using UnityEngine;

public class BaseDetector : MonoBehaviour
{
    Animator _animator;
    UIController _uicontroller;
    bool _b_IsLanded;
    public GameObject _go_ParashuteFBX,_parashuteCamera;
    GameManager _gm;
    void Start()
    {
        // Searched from this object upward, so the Animator may sit on a parent object.
        _animator     = GetComponentInParent<Animator>();
        _uicontroller = FindObjectOfType<UIController>();
        _gm = FindObjectOfType<GameManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        OnLandingFunctionality(other.gameObject);
    }

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("Collision hori hai");        
        OnLandingFunctionality(other.gameObject);
    }

    void OnLandingFunctionality(GameObject other)
    {
        // This test runs before the general "SM_" branch because these names also contain "SM_".
        if (other.gameObject.name.Contains("SM_Env_TreePine_") || other.gameObject.name == "SM_Bld_Hut_01_Snow" || other.gameObject.name.Contains("SM_Env_TreeBirch"))
        {
            Debug.Log("contaon SM me nahi gaya");
            if (!_b_IsLanded)
            {
                _gm.LevelFailed_Direct(0);
                _b_IsLanded = true;
            }
        }
        else if (other.gameObject.name.Contains("SM_"))
        {
            if (!_b_IsLanded)
            {
                _animator.SetTrigger("LAnding");
                _go_ParashuteFBX.SetActive(false);
                _gm.LevelComplete_Direct(3);
                // The method is called by its name as a string, so renaming it breaks this call
                // without a compile error.
                Invoke("EffectsAfterLAnding", 3f);
            }

            _b_IsLanded = true;
        }
    }

    void EffectsAfterLAnding()
    {
    }
    void OpenMele()
    {

    }
}
