/// <summary>
/// Holds one cosmetic item: its name, its CustomizationType slot, its coin price and its relative
/// weight for random mystery-box wins. The bought and equipped flags start false.
/// CustomizationsManager sets them from PlayerPrefs and from purchases, wins and equips, and
/// persists them under keys built from the name. Price and win weight can be changed after
/// construction through their setters.
/// </summary>
public class Customization
{
    private CustomizationType customizationType;
    private string name;
    private bool isBought;
    private bool isEquiped;
    private int price;
    private float mysteryBoxWinWieght;

    public Customization(string name, CustomizationType customizationType, int price, float mysteryBoxWinWieght)
    {
        this.name = name;
        this.customizationType = customizationType;
        this.isBought = false;
        this.IsEquiped = false;
        this.price = price;
        this.mysteryBoxWinWieght = mysteryBoxWinWieght;
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    public bool IsBought
    {
        get
        {
            return isBought;
        }
        set
        {
            isBought = value;
        }
    }

    public bool IsEquiped
    {
        get
        {
            return isEquiped;
        }
        set
        {
            isEquiped = value;
        }
    }

    public CustomizationType CustomizationType
    {
        get
        {
            return customizationType;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
        }
    }

    public float MysteryBoxWinWieght
    {
        get
        {
            return mysteryBoxWinWieght;
        }
        set
        {
            mysteryBoxWinWieght = value;
        }
    }
}
