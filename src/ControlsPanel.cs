/*
 * Tracks which of five controls items is active and switches between them. Init marks one item
 * active and records it. Each click handler, reached directly or through ChangeAnim, does nothing
 * if its item is already active. Otherwise it animates the old item inactive and the new one
 * active, then asks the sub-screen controller to change screen.
 */
using UnityEngine;

public class ControlsPanel : MonoBehaviour
{
	[SerializeField]
	private ControlsPanelItem itemEndless;
	[SerializeField]
	private ControlsPanelItem itemArcade;
	[SerializeField]
	private ControlsPanelItem itemBonus;
	[SerializeField]
	private ControlsPanelItem itemPins;
	[SerializeField]
	private ControlsPanelItem itemShop;
	
	[SerializeField]
	private SubScreenController subscrController;
	
	private ControlsPanelItem activeItem;
	
	/// <summary>
	/// Must run before any click handler, because those dereference activeItem. The parameter hides
	/// the field of the same name, and SetActiveItem is what writes the field.
	/// </summary>
	public void Init(SubScreenController.Item activeItem)
	{
		itemEndless.Init(activeItem == SubScreenController.Item.Endless);
		itemArcade.Init(activeItem == SubScreenController.Item.Arcade);
		itemBonus.Init(activeItem == SubScreenController.Item.Bonus);
		itemPins.Init(activeItem == SubScreenController.Item.Pins);
		itemShop.Init(activeItem == SubScreenController.Item.Shop);
		
		SetActiveItem(activeItem);
	}
	
	/// <summary>
	/// An Item value outside the five cases leaves activeItem unchanged.
	/// </summary>
	private void SetActiveItem(SubScreenController.Item item)
	{
		switch (item)
		{
			case SubScreenController.Item.Arcade :
				activeItem = itemArcade;
				break;
			
			case SubScreenController.Item.Endless:
				activeItem = itemEndless;
				break;
			
			case SubScreenController.Item.Bonus:
				activeItem = itemBonus;
				break;
			
			case SubScreenController.Item.Pins:
				activeItem = itemPins;
				break;

			case SubScreenController.Item.Shop:
				activeItem = itemShop;
				break;
		}
	}
    /// <summary>
    /// Sends an item through the same handler a click would use, so a change made in code plays the
    /// same animations and screen change.
    /// </summary>
    public void ChangeAnim(SubScreenController.Item item)
    {
	    switch (item)
	    {
		    case SubScreenController.Item.Arcade :
			    OnArcadeClicked();
			    break;
			
		    case SubScreenController.Item.Endless:
			    OnEndlessClicked();
			    break;
			
		    case SubScreenController.Item.Bonus:
			    OnBonusClicked();
			    break;
			
		    case SubScreenController.Item.Pins:
			    OnPinsClicked();
			    break;

		    case SubScreenController.Item.Shop:
			    OnShopClicked();
			    break;
	    }
    }
	/// <summary>
	/// activeItem is reassigned before the new item animates active, and ChangeScreen runs last;
	/// the four handlers below repeat this pattern.
	/// </summary>
	public void OnArcadeClicked()
	{
		if (activeItem != itemArcade)
		{
			activeItem.AnimateInactive();
			activeItem = itemArcade;
			activeItem.AnimateActive();

			subscrController.ChangeScreen(SubScreenController.Item.Arcade);
		}
	}
	public void OnBonusClicked()
	{
		if (activeItem != itemBonus)
		{
			activeItem.AnimateInactive();
			activeItem = itemBonus;
			activeItem.AnimateActive();

			subscrController.ChangeScreen(SubScreenController.Item.Bonus);
		}
	}
	public void OnEndlessClicked()
	{
		if (activeItem != itemEndless)
		{
			activeItem.AnimateInactive();
			activeItem = itemEndless;
			activeItem.AnimateActive();

			subscrController.ChangeScreen(SubScreenController.Item.Endless);
		}
	}
	public void OnPinsClicked()
	{
		if (activeItem != itemPins)
		{
			activeItem.AnimateInactive();
			activeItem = itemPins;
			activeItem.AnimateActive();
			
			subscrController.ChangeScreen(SubScreenController.Item.Pins);
		}
	}
	public void OnShopClicked()
	{
		if (activeItem != itemShop)
		{
			activeItem.AnimateInactive();
			activeItem = itemShop;
			activeItem.AnimateActive();
			
			subscrController.ChangeScreen(SubScreenController.Item.Shop);
		}
	}
}
