using UnityEngine;

public class GameMapRoleButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Set once at start; a later role change does not refresh this sprite.
        GetComponent<UISprite>().spriteName = GameData.SharedData.getCurRoleBtnName();
    }

	// Update is called once per frame
    void Update()
    {
    
    }
}
