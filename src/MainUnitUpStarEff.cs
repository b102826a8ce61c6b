/*
 * Plays a timed star-up effect. ShowEff hides all three objects, then uses Invoke to show the star
 * sprite animation at 0.2 s. At 0.4 s it swaps that for the m_liuGuang animation, which is hidden
 * again at 1.5 s.
 */
using UnityEngine;


public class MainUnitUpStarEff : Controller
{
    public GameObject m_starEff;
    public GameObject m_liuGuang;
    public GameObject m_light;

    private int stars = 0;

    private void Start()
    {
        m_starEff.SetActive(false);
        m_liuGuang.SetActive(false);
        m_light.SetActive(false);
    }

    public void ShowEff(int num)
    {
        // The slot is num modulo 5, so num 7 gives slot 2, which places the star at x = -650 + 200
        // = -450.
        stars = num%5;
        // Start is reused here to hide every object again before the timed steps begin.
        Start();
        // Invoke finds these methods by their string names, so renaming a method silently stops
        // its step.
        Invoke("showStarEff", 0.2f);
        Invoke("showLiuGuangEff", 0.4f);
        Invoke("end", 1.5f);
    }

    private void showStarEff()
    {
        m_starEff.transform.localPosition = new Vector3(-650 + 100*stars, -147, 0);
        m_starEff.SetActive(true);
        var anim = m_starEff.GetComponent<UISpriteAnimation>();
        anim.Reset();
    }

    private void showLiuGuangEff()
    {
        m_liuGuang.SetActive(true);
        m_starEff.SetActive(false);
        var anim = m_liuGuang.GetComponent<UISpriteAnimation>();
        anim.Reset();
    }


    private void end()
    {
        m_liuGuang.SetActive(false);
    }

    private void end1()
    {
        m_light.SetActive(false);
    }
}
