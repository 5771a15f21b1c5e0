/*
 * Loops a sprite animation on a badge image; Show restarts the animation and reveals the badge,
 * and Hide deactivates it, which also stops Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewRecordController : MonoBehaviour
{
    public Sprite[] newRecordSprite;
    private Image imageComponent;
    private int counter;
    private int spriteIndex;
    private int spriteIndexOld;
    private int spriteMax;

    // Use this for initialization
    void Start()
    {
        imageComponent = GetComponent<Image>();
        spriteIndex = 0;
        spriteIndexOld = 0;
        spriteMax = newRecordSprite.Length;
    }

    // Update is called once per frame
    void Update()
    {
        counter++;
        // Each sprite holds for 7 frames and the cycle wraps, so counter 15 gives index 2 modulo
        // spriteMax.
        spriteIndex = (counter / 7) % spriteMax;
        if (spriteIndexOld != spriteIndex)
        {
            imageComponent.sprite = newRecordSprite[spriteIndex];
        }
        spriteIndexOld = spriteIndex;

    }

    public void Show()
    {
        counter = 0;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
