/*
 * A serializable list of skins, each known only by its integer id.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkinParameter
{
    public List<Skin> Skins = new List<Skin>();

    [System.Serializable]
    public class Skin
    {
        public int id;
    }
}
