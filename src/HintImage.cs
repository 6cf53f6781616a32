/*
 * Fades a hint sprite by how far it appears on screen from the object named "Player". Each frame
 * both positions go through the main camera, and the distance between them sets the sprite's alpha
 * while its original RGB is kept.
 */
using UnityEngine;

public class HintImage : MonoBehaviour {

    /// <summary>
    /// Shared by every hint; the first Awake that finds it unset looks it up by name.
    /// </summary>
    static GameObject player;

    SpriteRenderer sprite;

    Color initialColor;

    void Awake()
    {
        if( player == null ) player = GameObject.Find( "Player" );

        sprite = GetComponent<SpriteRenderer>();

        initialColor = sprite.color;
    }

    // Update is called once per frame
    void Update () {
        ChangeColorPhase();
    }

    void ChangeColorPhase()
    {
        Vector3 hintScreenPos = Camera.main.WorldToScreenPoint( transform.position );
        Vector3 playerScreenPos = Camera.main.WorldToScreenPoint( player.transform.position );

        float distance = Vector3.Distance( hintScreenPos, playerScreenPos );

        // Quadratic falloff: 100 px gives 0.9 and 200 px gives 0.6. Past about 265 px the result
        // clamps to 0.3.
        float alpha = Mathf.Clamp( -0.00001f * distance * distance + 1f, 0.3f, 1f );

        sprite.color = new Color( initialColor.r, initialColor.g, initialColor.b, alpha );


    }
}
