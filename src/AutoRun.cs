/*
 * Moves a 2D platformer character every frame at a set speed; the controller is fetched in Start
 * so that Update can pass the speed to its Move method.
 */
using UnityEngine;

public class AutoRun : MonoBehaviour {
    private UnitySampleAssets._2D.PlatformerCharacter2D characterController;

    public float speed;   
    
    void Start(){
        InitCharacterController();
    }

    void Update(){
        Run();
    }
    
    private void Run(){
        // Dividing by the time scale offsets slow motion: a speed of 2 at timeScale 0.5 passes 4.
        float moveVal = speed / Time.timeScale;
        characterController.Move(moveVal, false, false);
    }

    private void Stop(){
        characterController.Move(0, false, true);
    }

    public void Flip(){
        // The new sign applies on the next Update.
        speed *= -1;
    }
    
    private void InitCharacterController(){
        characterController = GetComponent<UnitySampleAssets._2D.PlatformerCharacter2D>();
    }
}
