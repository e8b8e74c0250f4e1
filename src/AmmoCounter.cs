using UnityEngine;
using TMPro;

public class AmmoCounter : MonoBehaviour
{
    [SerializeField] private PlayerInputHandler playerInputHandler;
    [SerializeField] private TextMeshProUGUI ammoCounter;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        int value = playerInputHandler.GetMan().GetGun().GetAmmo();
        ammoCounter.text = value.ToString();
        // Zero ammo shows red; any positive count shows green.
        if(value < 1)
        {
            ammoCounter.color = Color.red;
        }
        else
        {
            ammoCounter.color = Color.green;
        }
    }
}
