/*
 * Wraps a UI slider as a health bar: SetMaxHealth sets the range and fills it, SetHealth moves the
 * fill, and the other methods place the bar and mirror it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBar : MonoBehaviour
{
    public Transform hpbar;
    public Slider slider;
    public Vector3 initLocal;

    public void SetHealth(float health)
    {
        slider.value = health;
    }

    public void SetMaxHealth(float health)
    {
        slider.maxValue = health;
        slider.value = health;
    }
    public void SetPosition(Vector3 pos)
    {
        hpbar.position = pos;
    }

    /// <summary>
    /// Only the sign of vec.x is used; zero counts as negative, so it mirrors initLocal on x.
    /// </summary>
    public void SetLocalScale(Vector3 vec)
    {
        if (vec.x > 0)
        {
            transform.localScale = new Vector3(initLocal.x, initLocal.y, initLocal.z);
        }
        else
        {
            transform.localScale = new Vector3(-initLocal.x, initLocal.y, initLocal.z);
        }
    }
}
