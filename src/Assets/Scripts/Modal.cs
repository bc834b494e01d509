/*
 * Holds the parts of a modal dialog. Start hides every part, SetupModal shows each part that is
 * assigned, and OpenModal marks the modal active and enables its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class Modal : MonoBehaviour
{
	public bool modalActive;

	public tk2dSlicedSprite backgroundFilter;
	public tk2dSlicedSprite backgroundPanel;
	public Transform panel;

	public tk2dUIItem startButton;
	public tk2dUIItem closeButton;

	public tk2dTextMesh titleLabel;
	public tk2dTextMesh descriptionLabel;

	public void Start()
	{
		// Unlike SetupModal, Start has no null checks, so every reference must be assigned.
		backgroundFilter.gameObject.SetActive(false);
		backgroundPanel.gameObject.SetActive(false);
		startButton.gameObject.SetActive(false);
		closeButton.gameObject.SetActive(false);
		titleLabel.gameObject.SetActive(false);
		descriptionLabel.gameObject.SetActive(false);
	}

	public void SetupModal()
	{
		if(backgroundFilter)	backgroundFilter.gameObject.SetActive(true);
		if(backgroundPanel)		backgroundPanel.gameObject.SetActive(true);
		if(startButton)			startButton.gameObject.SetActive(true);
		if(closeButton)			closeButton.gameObject.SetActive(true);
		if(titleLabel)			titleLabel.gameObject.SetActive(true);
		if(descriptionLabel)	descriptionLabel.gameObject.SetActive(true);
	}

	public void OpenModal()
	{
		// OpenModal does not show the child parts; SetupModal must also run for them to appear.
		modalActive = true;

		gameObject.SetActive(true);
	}
}
