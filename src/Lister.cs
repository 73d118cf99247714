/*
 * Lays out listing prefabs as a grid of UI rows inside ListingParent. Each list call clears the
 * old children, picks a column count (from the prefab width when AutoColumns is on) and sizes
 * ListingParent to fit the rows. It then instantiates each listing, calls Set on it, parents it
 * and places it by row and column. Subclasses override the parameterless list to supply their own
 * data and then fill the returned listings.
 */
using UnityEngine;
/// <summary>
/// This can be used to list stuff.
/// </summary>
public class Lister : MonoBehaviour
{
    public bool AutoColumns = false; //If this is ON then the listing will take the width of the prefab into account
    public bool AdaptListingToFitColumns = false; //Makes the listings fit perfectly based on column spacer
    public float Spacer = 25f; //Spacing between listings
    public float AutoColumnTolerance = 0.5f; //Extra width made by auto columning
    public int Columns = 1; //Amount of colums
    public float ColumnSpacer = 25f;


    public RectTransform ListingParent;
    public virtual Listing[] list()
    {
        return new Listing[0];
    }

    public Listing[] list(GameObject ListingPrefab, int Count)
    {
        Listing[] Listings = new Listing[Count];
        Clear();

        // Width and height come from the prefab's sizeDelta, so every row is spaced by the
        // prefab's height.
        float height = ListingPrefab.GetComponent<RectTransform>().sizeDelta.y;
        float width = ListingPrefab.GetComponent<RectTransform>().sizeDelta.x;


        if (AutoColumns)
        {
            // Differing anchors mean the prefab stretches with its parent, so only one column is
            // used.
            if (ListingPrefab.transform.GetComponent<RectTransform>().anchorMin != ListingPrefab.transform.GetComponent<RectTransform>().anchorMax)
            {
                Columns = 1;
                Debug.Log("Auto Column: 1 from stretch");
            }
            else
            {
                float columnWidth = (width + ColumnSpacer);
                // Example: prefab width 200, ColumnSpacer 25, parent width 700 and tolerance 0.5
                // give 675.5 / 225, which truncates to 3 columns.
                float usableWidth = (ListingParent.rect.width - ColumnSpacer + AutoColumnTolerance);
 
                // A zero column width becomes 1 and a negative one becomes its absolute value, so
                // the division below never divides by zero.
                if (columnWidth <= 0)
                {
                    if (columnWidth < 0)
                    {
                        columnWidth *= -1;
                    }
                    else
                    {
                        columnWidth = 1;
                    }
                }
                Columns = (int)(usableWidth / columnWidth);
                if (Columns < 1)
                {
                    Debug.LogWarning("Auto Column Waring: Got under one column! Setting to one as backup.\nDebuginfo:" + usableWidth + " / " + columnWidth);
                    Columns = 1;
                }
                else
                {
                    Debug.Log("Auto Column: " + Columns + "\nDebuginfo:" + usableWidth + " / " + columnWidth);
                }
            }
        }

        if (!AutoColumns && !AdaptListingToFitColumns)
        {
            // Row count is Count/Columns rounded up, e.g. 4 items in 3 columns gives 2 rows.
            ListingParent.sizeDelta = new Vector2(ListingParent.sizeDelta.x, Spacer + ((Spacer + height) * Mathf.CeilToInt((float)Count / Columns)));
        } else
        {
            ListingParent.sizeDelta = new Vector2(0, Spacer + ((Spacer + height) * Mathf.CeilToInt((float)Count / Columns))); //Note: The X has been set for fit listings
        }

        // Splits the parent width into equal columns with ColumnSpacer beside each one: a parent
        // 700 wide, spacer 25 and 3 columns give (700 - 100) / 3 = 200.
        if (AdaptListingToFitColumns)
        {
            //This ain't tested and is possibly horrible
            width = (ListingParent.rect.width - (ColumnSpacer * (Columns + 1))) / Columns;
        }

        int row = 0; //Listing row
        int col = 1; //Listing column

        for (int i = 0; i < Count; i++)
        {
            Listing n = Instantiate(ListingPrefab).GetComponent<Listing>();

            // Only prefabs with fixed anchors get the new width; a stretched prefab keeps its own.
            if (AdaptListingToFitColumns && ListingPrefab.transform.GetComponent<RectTransform>().anchorMin == ListingPrefab.transform.GetComponent<RectTransform>().anchorMax)
            {
                n.GetComponent<RectTransform>().sizeDelta = new Vector2(width, n.GetComponent<RectTransform>().sizeDelta.y);
            }

            // Set runs before any subclass fills its fields, which is why LevelLister and
            // TileLister call it again after filling them.
            n.Set();
            n.gameObject.name = ListingPrefab.name +": "+i;
            n.transform.SetParent(ListingParent, false);
            n.lister = this;
            RectTransform rt = n.GetComponent<RectTransform>();
            Listings[i] = n;

            if (Columns == 1) {
                // With one column the prefab's x is kept and rows stack downward: with Spacer 25
                // and height 100 the centres sit at -75, -200 and -325.
                rt.anchoredPosition = new Vector3(rt.anchoredPosition.x,(- Spacer - (height / 2f) - ((height + Spacer) * row)));
                row++;

            } else
            {
                // Columns up to half the count anchor top-left and are measured from the left
                // edge; the rest anchor top-right and are measured from the right. With 3 columns
                // only column 1 is left-anchored. With width 200 and both spacers 25, column 1
                // sits at x 125, column 3 at -125 and column 2 at -350 from the right.
                // Neighbouring columns are separated by Spacer, and the outer edges by
                // ColumnSpacer.
                if (col <= Columns / 2) //Setting pivot
                {
                    rt.anchorMin = new Vector2(0,1);
                    rt.anchorMax = new Vector2(0,1);
                    //The first in each row
                    rt.anchoredPosition = new Vector3((ColumnSpacer) + (width / 2f) + ((width + Spacer) * (col-1)), (-Spacer - (height / 2f) - ((height + Spacer) * row)));
                } else
                {
                    rt.anchorMin = new Vector2(1, 1);
                    rt.anchorMax = new Vector2(1, 1);
                    //The last in each row
                    rt.anchoredPosition = new Vector3((-ColumnSpacer) - (width / 2f) - ((width + Spacer) * (Columns - col)), (-Spacer - (height / 2f) - ((height + Spacer) * row)));
                }
                col++;
                // Moving past the last column starts a new row.
                if (col > Columns)
                {
                    col = 1;
                    row++;
                }
                
            }


        }

        return Listings;
    }

    /// <summary>
    /// Same layout for an array of different prefabs, one listing each. Column width comes from the
    /// first prefab, and each row is as tall as the prefab that ends it instead of using one fixed
    /// height.
    /// </summary>
    public Listing[] list(GameObject[] ListingPrefabs) //Largely a copy of the above function
    {
        int Count = ListingPrefabs.Length;
        Listing[] Listings = new Listing[Count];
        Clear();

        // An empty array makes this index throw.
        float height = ListingPrefabs[0].GetComponent<RectTransform>().sizeDelta.y;
        float width = ListingPrefabs[0].GetComponent<RectTransform>().sizeDelta.x;


        if (AutoColumns)
        {
            // As in the single-prefab list, a stretched prefab forces one column.
            if (ListingPrefabs[0].transform.GetComponent<RectTransform>().anchorMin != ListingPrefabs[0].transform.GetComponent<RectTransform>().anchorMax)
            {
                Columns = 1;
            }
            else
            {
                float columnWidth = (width + ColumnSpacer);
                if (columnWidth <= 0)
                {
                    if (columnWidth < 0)
                    {
                        columnWidth *= -1;
                    }
                    else
                    {
                        columnWidth = 1;
                    }
                }
                // Unlike the single-prefab list, this divides the parent's sizeDelta.x rather than
                // its rect width and adds no tolerance.
                Columns = (int)((ListingParent.sizeDelta.x - ColumnSpacer) / columnWidth);
                if (Columns < 1)
                {
                    Columns = 1;
                }
            }
        }

        if (!AutoColumns && !AdaptListingToFitColumns)
        {
            ListingParent.sizeDelta = new Vector2(ListingParent.sizeDelta.x, Spacer + ((Spacer + height) * Mathf.CeilToInt((float)Count / Columns)));
        }
        else
        {
            ListingParent.sizeDelta = new Vector2(ListingParent.sizeDelta.x, Spacer + ((Spacer + height) * Mathf.CeilToInt((float)Count / Columns)));
        }

        if (AdaptListingToFitColumns)
        {
            //This ain't tested and is possibly horrible
            width = (ListingParent.rect.width - (ColumnSpacer * (Columns + 1))) / Columns;
        }

        int row = 0; //Listing row
        int col = 1; //Listing column
        // Running total of the finished rows' heights plus spacing. It sets each row's y in place
        // of row number times a fixed height.
        float offset = 0; //Offset for heights


        for (int i = 0; i < Count; i++)
        {

            height = ListingPrefabs[i].GetComponent<RectTransform>().sizeDelta.y; //Assumes all listings have the same height, but not width.
            
            Listing n = Instantiate(ListingPrefabs[i]).GetComponent<Listing>();

            n.Set();
            n.gameObject.name = ListingPrefabs[i].name + ": " + i;
            n.transform.SetParent(ListingParent, false);
            n.lister = this;
            RectTransform rt = n.GetComponent<RectTransform>();
            Listings[i] = n;

            

            if (Columns == 1)
            {
                rt.anchoredPosition = new Vector3(rt.anchoredPosition.x, (-Spacer - (height / 2f) - (offset)));
                row++;

            }
            else
            {
                if (col <= Columns / 2) //Setting pivot
                {
                    rt.anchorMin = new Vector2(0, 1);
                    rt.anchorMax = new Vector2(0, 1);
                    //The first in each row
                    rt.anchoredPosition = new Vector3((ColumnSpacer) + (width / 2f) + ((width + Spacer) * (col - 1)), (-Spacer - (height / 2f) - (offset)));
                }
                else
                {
                    rt.anchorMin = new Vector2(1, 1);
                    rt.anchorMax = new Vector2(1, 1);
                    //The last in each row
                    rt.anchoredPosition = new Vector3((-ColumnSpacer) - (width / 2f) - ((width + Spacer) * (Columns - col)), (-Spacer - (height / 2f) - (offset)));
                }
                col++;
                if (col > Columns)
                {
                    col = 1;
                    row++;
                }
            }
            // A row ends when col wraps to 1 (on every item when there is one column) or at the
            // last item, and it adds the height of the item that ended it. Example with one
            // column, Spacer 25 and heights 100 then 50: the centres are at -75 and -175, offset
            // ends at 200, and the parent height becomes 225.
            if (col == 1 || i == Count - 1) //End of a row, add extra offset!
                offset += Spacer + height;
        }
        // The final height is the rows' accumulated offset.
        ListingParent.sizeDelta = new Vector2(ListingParent.sizeDelta.x, Spacer + offset);
        return Listings;
    }

    /// <summary>
    /// Removes children from the last one backwards so indices stay valid. DestroyImmediate clears
    /// them at once, so they are already gone when the caller adds new listings in the same frame.
    /// </summary>
    public void Clear()
    {
        for (int i = ListingParent.childCount - 1; i > 0; i--) //Note: It won't destroy the first child!
        {
            Object.DestroyImmediate(ListingParent.GetChild(i).gameObject);
        }
    }
}
