/*
 * Reads keyboard input for the Man: Space fires once per press in Update, while A and D set
 * horizontal movement each physics step.
 */
using UnityEngine;

public class PlayerInputHandler : MonoBehaviour
{
    [SerializeField] private Man playerGuy;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            playerGuy.ShootGun();
        }
    }

    private void FixedUpdate()
    {
        Vector3 movement = Vector3.zero;

        if(Input.GetKey(KeyCode.A))
        {
            movement += new Vector3(-1, 0, 0);
        }
        
        if(Input.GetKey(KeyCode.D))
        {
            movement += new Vector3(+1, 0, 0);
        }

        // With both A and D held the vectors sum to zero, stopping the Man.
        playerGuy.Move(movement);
    }

    public Man GetMan()
    {
        return playerGuy;
    }
}
