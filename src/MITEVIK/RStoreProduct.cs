/*
 * Holds a store item's inspector-set name, grade, cost type, cost and description;
 * setFieldsFromCard does nothing.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RStoreProduct : MonoBehaviour
    {
        public string product;
        public string productGrade;
        public string costType;
        public float cost;
        public string description;

        public void setFieldsFromCard()
        {
        }
    }
}
