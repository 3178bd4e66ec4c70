/*
 * Counts how often a vending machine has been used and swaps its material to match the count. It
 * marks the machine out of stock after two uses, or straight away when it is forced out of order.
 */
using UnityEngine;

public class VendingMachine : MonoBehaviour
{
	public int timesUsed;                                                   //Current times used
	public bool outOfStock;                                                 //Can't be used anymore

	public GameObject outOfOrderObj;                                        //Out of order 3D model
	public MeshRenderer vmRenderer;                                         //Renderer on the 3D model
	public Material[] vmMaterials;                                          //Materials for each use count

	/// <summary>
	/// Each use raises the count before indexing vmMaterials, so the array needs an entry for every
	/// count up to 2. For example, the first use shows material 1.
	/// </summary>
	public void CheckRmUses()                                               //No more refilling
	{
		timesUsed += 1;                                                     //User used the VM
		vmRenderer.material = vmMaterials[timesUsed];                       //Change the material accordingly
		if (timesUsed >= 2)                                                 //2 uses, so out of stock
			outOfStock = true;                                              //Remove VM from item pool
	}

	/// <summary>
	/// Forces the out-of-order state directly; the count is set to 1 but the material is left
	/// unchanged.
	/// </summary>
	public void OutOfStock()
	{
		timesUsed = 1;
		outOfOrderObj.SetActive(true);                                      //Show the out of order model
		outOfStock = true;                                                  //Remove VM from item pool
	}
}
