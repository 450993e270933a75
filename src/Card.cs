using UnityEngine;

//on top of normal RItem stuff
public class Card : RItem {

    /// <summary>
    /// CardLibrary lookups match the GameObject's name, not this display name.
    /// </summary>
    public string name;//display name
    public string snippet;//natural world stuff

    public Sprite avatar;//animal image
    public Sprite background;//city image
    public Sprite type;//animal class icon

    public Sprite magnet1;//first arranged building magnet
    public Sprite magnet2;//second arranged building magnet
    public Sprite magnet3;//third arranged building magnet
    public Sprite magnet4;//forth arranged building magnet
}
