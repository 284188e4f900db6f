/*
 * Beer-map level node that keeps the base flow but always writes indexText into its labels, uses
 * plain bronze, silver and gold grade names and always returns gold as the background. A click
 * needs the NewLobby scene and a network connection, then records beerClickedLevel before running
 * the base click.
 */
using UnityEngine;

public class HorizontalLevelBeer : HorizontalLevel
{
    public int indexText;
    
    public override string getMedalGold()
    {
        return "gold";
    }

    //Overide fuctions //
    protected override void setLabelText(UILabel lb, string str)
    {
        lb.text = indexText.ToString();
    }

    public override void OnButtonClickedLevel()
    {
        if (LPCommon._curScene != "NewLobby")
        {
            return;
        }

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        LPCommon.instance.beerClickedLevel = indexText;


        base.OnButtonClickedLevel();
    }

    public override int medal
    {
        get { return _medal; }
        set
        {
            _medal = value;

            switch (_medal)
            {
                case 1: grade = "bronze"; break;
                case 2: grade = "silver"; break;
                case 3: grade = "gold"; break;
            }
        }
    }
}
