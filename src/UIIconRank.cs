/*
 * Presents one leaderboard row. Typed properties read and write its rank, score, name, title and
 * place labels. Other calls load a portrait and a flag sprite asynchronously and show or hide the
 * highlight marking the player's own row. The portrait loads in a coroutine on this component, and
 * the flag loads through the shared resource manager; each replaces its sprite only when the
 * result arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIIconRank : ScrollViewDataProvider
{

    [SerializeField]
    private Text _rank;

    [SerializeField]
    private Text _score;

    [SerializeField]
    private Text _name;

    [SerializeField]
    private Text _title;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private Image defaultPortrait;

    [SerializeField]
    private Image _flag;

    [SerializeField]
    private Text _place;

    [SerializeField]
    private GameObject _mineArrow;

    [SerializeField]
    private GameObject _mineEdge;

    public int index;

    // property
    public string Title
    {
        get { return _title.text; }
        set { _title.text = value; }
    }

    public string Name
    {
        get { return _name.text; }
        set { _name.text = value; }
    }

    public int Rank
    {
        // Rank and Score read back by parsing label text, so they throw if the label holds
        // anything but an integer.
        get { return int.Parse(_rank.text); }
        set { _rank.text = value.ToString(); }
    }

    public int Score
    {
        get { return int.Parse(_score.text); }
        set { _score.text = value.ToString(); }
    }

    public int Place
    {
        // Place reads "---" as 0 instead of throwing. setPlaceWithString is the way non-numeric
        // text such as that reaches the label.
        get { return parseStringToInt(_place.text); }
        set { _place.text = value.ToString(); }
    }

    // method
    int parseStringToInt(string value)
    {
        if (value.Equals("---"))
        {
            return 0;
        }
        return int.Parse(value);
    }

    public void initPortrait()
    {
        _image.sprite = defaultPortrait.sprite;
    }

    public void SetupImage(string FBID)
    {
        StartCoroutine(getFBPicture(_image, FBID));
    }

    IEnumerator getFBPicture(Image _image, string fbID)
    {
        // Requests the small Facebook profile picture for the given id.
        string path = "http://graph.facebook.com/" + fbID + "/picture?type=small";
        WWW www = new WWW(path);
        yield return www;

        Sprite s = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);

        // On a download error the default portrait sprite is used instead of the downloaded one.
        if (www.error == null)
        {
            _image.sprite = s;
        }
        else
        {
            _image.sprite = defaultPortrait.sprite;
        }
    }

    public void SetupFlag(string flagName)
    {
        // The flag name selects the asset path. If loading yields null, or a prefab without an
        // Image, the current flag sprite is left as it was.
        string file = string.Format("UI/Flag/Flag-{0}.prefab", flagName);

        MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc(file, (prefab) =>
        {
            if (prefab == null)
            {
                return;
            }

            Image temp = ((GameObject)prefab).GetComponent<Image>();
            if (temp == null)
            {
                Debug.Log("無法讀取國旗image component = " + file);
                return;
            }
            _flag.sprite = temp.sprite;
        }, null);
    }

    public void setPlaceWithString(string value)
    {
        _place.text = value;
    }

    public void turnOnMineMode()
    {
        _mineArrow.SetActive(true);
        _mineEdge.SetActive(true);
    }

    public void turnOffMineMode()
    {
        _mineArrow.SetActive(false);
        _mineEdge.SetActive(false);
    }
}
