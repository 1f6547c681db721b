/*
 * On start, finds the two largest values of a fixed array in one pass and logs their product.
 */
using UnityEngine;

public class Prova : MonoBehaviour
{
    int[] array1;
    int maxMulInt;
    int maxInt1;
    int maxInt2;
    private void Start()
    {
        array1 = new int[] { 4, 2, 5, 1 };
        MaxValue(array1);
    }

    private void MaxValue(int[] array)
    {
        foreach(int x in array)
        {
            // Using <= lets a repeated maximum fill both slots; for {4, 2, 5, 1} the pair ends as
            // 5 and 4, so the log shows 20.
            if (maxInt1<=x)
            {
                maxInt2 = maxInt1;
                maxInt1 = x;
            }
            else
            {
                if (maxInt2 < x) maxInt2 = x;
            }
        }
        
        maxMulInt = maxInt1 * maxInt2;
        Debug.Log("La moltiplicazione più grande e': "+ maxMulInt);
  

    }
}
