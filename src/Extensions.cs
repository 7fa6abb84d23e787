/*
 * Extension shortcuts that return the Animator, SpriteRenderer or TextMesh component of a
 * GameObject or Transform through GetComponent, so callers can write obj.Animator().
 */
using UnityEngine;

internal static class Extensions
{
    public static Animator Animator(this GameObject getAnimaatora)
    {
        // Gives whatever GetComponent gives, which is null when the object has no Animator.
        return getAnimaatora.GetComponent<Animator>();
    }
    public static Animator Animator(this Transform getAnimaatora)
    {
        return getAnimaatora.GetComponent<Animator>();
    }

    public static SpriteRenderer SpriteRenderer(this GameObject getAnimaatora)
    {
        return getAnimaatora.GetComponent<SpriteRenderer>();
    }

    public static SpriteRenderer SpriteRenderer(this Transform getAnimaatora)
    {
        return getAnimaatora.GetComponent<SpriteRenderer>();
    }

    public static TextMesh TextMesh(this GameObject getAnimaatora)
    {
        return getAnimaatora.GetComponent<TextMesh>();
    }

    public static TextMesh TextMesh(this Transform getAnimaatora)
    {
        return getAnimaatora.GetComponent<TextMesh>();
    }
}
