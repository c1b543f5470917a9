/*
 * A collectible key of one of four colours. Picking it up plays a sound, fades its sprite over
 * about half a second and destroys the object after one second.
 */
using UnityEngine;
using System.Collections;

public class Key : MonoBehaviour
{
    public AudioClip pickSound;
    public Type type;

    private Animator animator;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The Animator is used without a null check, so every key object needs one; the random
        // start time keeps keys out of step.
        animator.Play("anim", 0, Random.Range(0f, 1));
    }

    public void PickUp()
    {
        if (pickSound != null && Global.instance.SoundOn)
        {
            AudioSource.PlayClipAtPoint(pickSound, Vector3.zero);
        }
        StartCoroutine(FadeOut());
        Destroy(gameObject, 1);
    }
    IEnumerator FadeOut()
    {
        Color color = Color.white;
        float fadeTime = 0.5f;
        while (spriteRenderer.color.a > 0)
        {
            // Each frame lowers alpha by deltaTime / 0.5 from white, ending the loop once alpha
            // reaches zero.
            color.a -= (Time.deltaTime / fadeTime);
            spriteRenderer.color = color;
            yield return null;
        }
    }

    public enum Type
    {
        Green,
        Blue,
        Silver,
        Gold
    }
}
