/*
 * Linear scan giving the first index whose element equals val by ==, else -1.
 */
using UnityEngine;
	
[System.Serializable]
public class ArrayUtil {
    public static int IndexOf (Palace[] array, Palace val){
		int res = -1;
		
		for (int i = 0; i < array.Length; i++) {
			if (array[i] == val) {
				res = i;
				break;
			}
		}
		
		return res;
	}
}
