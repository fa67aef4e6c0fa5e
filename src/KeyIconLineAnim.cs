/*
 * Loops a five-frame sprite animation on mySprite, advancing one frame each time more than
 * AnimRate has passed and wrapping back to the first.
 */
using UnityEngine;

public class KeyIconLineAnim : MonoBehaviour {
    private string[] SpriteName = { "ConnectLightning00",
                                   "ConnectLightning01",
                                    "ConnectLightning02",
                                    "ConnectLightning03",
                                    "ConnectLightning04" };

    public UISprite mySprite;
    private int index;
    private float t;
    private float AnimRate = 0.05f; // 每0.05秒执行一次  

    // Use this for initialization
    void Start() {
        t = Time.time;
    }

    // Update is called once per frame

    void Update() {
        // At most one frame advances per Update, so at low frame rates the animation slows down
        // rather than skipping frames.
        if (Time.time - t > AnimRate) {
            t = Time.time;

            mySprite.spriteName = SpriteName[index];
            index++;
            if (index >= SpriteName.Length) {
                index = 0;
            }
        }
    }
}
