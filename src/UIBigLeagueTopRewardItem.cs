/*
 * Holds references for one reward row: background, rank, name, a label, prize and a prize-type
 * texture. ShowInfo sets none of them.
 */
using UnityEngine;

public class UIBigLeagueTopRewardItem : Controller
{
    public UISprite bg;

    public UILabel txt_rank;

    public UILabel txt_name;

    public UILabel txt_1;

    public UILabel txt_prize;

    public UITexture tex_prizeType;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowInfo()
    {

    }
}
