/*
 * Extends RItem with one public integer field holding the gems awarded.
 */
using UnityEngine;

public class GemPack : RItem {

    public int gemsAwarded;
}
