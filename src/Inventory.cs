/*
 * A pickup that carries stat bonuses. Picking it up plays a sound. An animated item then fades its
 * sprite over about half a second and is destroyed after one second, while an item without an
 * Animator is destroyed at once.
 */
using UnityEngine;
using System.Collections;

public class Inventory : MonoBehaviour
{
    public int health;
    public int attack;
    public int defense;
    public int gold;
    public int experience;
    public float healthMultiplier;
    public AudioClip pickSound;
    
    private Animator animator;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (animator != null)
        {
            animator.Play("anim", 0, Random.Range(0f, 1));
        }
    }

    public void PickUp()
    {
        if (pickSound != null && Global.instance.SoundOn)
        {
            AudioSource.PlayClipAtPoint(pickSound, Vector3.zero);
        }

        if (animator != null)
        {
            // FadeOut reads the renderer cached in Start, so PickUp must not run before Start.
            StartCoroutine(FadeOut());
            Destroy(gameObject, 1);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    IEnumerator FadeOut()
    {
        Color color = Color.white;
        float fadeTime = 0.5f;
        while (spriteRenderer.color.a > 0)
        {
            // Alpha starts from white and drops by the frame time over 0.5, so it reaches zero in
            // about half a second and the loop ends.
            color.a -= (Time.deltaTime / fadeTime);
            spriteRenderer.color = color;
            yield return null;
        }
    }
}
