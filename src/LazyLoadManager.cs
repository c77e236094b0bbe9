/*
 * Lazy-loads images in a horizontally scrolling list, with one component playing two roles
 * depending on whether its object has a ScrollRect. On the scroll object it reacts to scrolling by
 * deciding which layout children are near the visible window, setting their show or hide flags and
 * calling their DisableImagaes. On a child, DisableImagaes toggles its listed images and, on the
 * first show with a path set, loads the texture from Resources and fades it in. The pointer and
 * drag handlers keep GlobalVariables.clickedOnGUI true while the list is touched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LazyLoadManager : MonoBehaviour,IPointerUpHandler,IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IEventSystemHandler 
{

	private ScrollRect scrollR;
	private RectTransform rectTransform;
	private float spacing;
	public GameObject imageObj;
	private Texture2D texture;
	/// <summary>
	/// Set first in LoadImageCorutine so DisableImagaes never starts a second load for this item.
	/// </summary>
	private bool startedLoading = false;
	public GameObject shine;
	public bool showDisabledElements;
	public bool hideDisabledElements;
	public string pathForImage = string.Empty;
	public List<Image> listOfImagesForDisable;

	private Animator imageAnimator;

	/// <summary>
	/// Only the ScrollRect object subscribes to scrolling, and its immediate first pass lets items
	/// already in view load without a scroll; item objects just cache imageObj's Animator.
	/// </summary>
	void Awake()
	{
		if(transform.GetComponent<ScrollRect>() != null)
		{
			scrollR = transform.GetComponent<ScrollRect>();
			GetSpaceing();
			rectTransform = scrollR.transform as RectTransform;
			transform.GetComponent<ScrollRect>().onValueChanged.AddListener((Vector2 a) =>
			                                                                {
				ChangedPosition();
			});
			ChangedPosition();
		}
		else if(imageObj != null)
		{
			imageAnimator = imageObj.GetComponent<Animator>();
		}
	}

	/// <summary>
	/// Reads spacing from child path 0/0/0, the container ChangedPosition iterates; without a
	/// layout group there, spacing stays 0.
	/// </summary>
	void GetSpaceing()
	{
		if(transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<HorizontalOrVerticalLayoutGroup>() != null)
		{
			spacing = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<HorizontalOrVerticalLayoutGroup>().spacing;
		}
	}

	/// <summary>
	/// Both flags may be true, in which case the hide branch runs last and disables the images
	/// again.
	/// </summary>
	void DisableImagaes()
	{
		if(showDisabledElements)
		{
			foreach(Image i in listOfImagesForDisable)
			{
				if(i != null && i.enabled == false)
				{
					i.enabled = true;
				}
			}


			if(texture == null && pathForImage != string.Empty && !startedLoading)
			{
				StartCoroutine(LoadImageCorutine());
			}

			if(imageAnimator != null)
			{
				imageAnimator.SetBool("Show",true);
			}
		}
		if(hideDisabledElements)
		{
			foreach(Image i in listOfImagesForDisable)
			{
				if(i != null && i.enabled == true)
				{
					i.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Loads synchronously with a bottom-left pivot; the resulting texture also stops
	/// DisableImagaes from starting the asynchronous load later.
	/// </summary>
	public void SetPathAndLoad(string path)
	{
		if(imageObj != null)
		{
			pathForImage = path;
			texture = Resources.Load(pathForImage) as Texture2D;
			if(texture != null)
			{
				Sprite image = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.0f,0.0f) );
				imageObj.GetComponent<Image>().enabled = true;
				imageObj.GetComponent<Image>().sprite = image;
			}
		}
	}

	/// <summary>
	/// currentPos is an item's far edge and currentPosW runs one item ahead; an item hides only
	/// when both lie more than one item past an edge. Example: content 1500, viewport 500, position
	/// 0.5 gives from 500, to 1000; 100-wide items without spacing show items 3 to 11.
	/// </summary>
	public void ChangedPosition()
	{
		float from = 0;
		if(scrollR.horizontalNormalizedPosition > 0.001f)
		{
			from = (scrollR.content.rect.width - rectTransform.rect.width) * scrollR.horizontalNormalizedPosition;
		}
		float to = from + rectTransform.rect.width;


		float width = transform.GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>().rect.width;
		float currentPos = 0.0f;
		float currentPosW = width + spacing;

		foreach(Transform t in transform.GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0).GetChild(0).transform)
		{
			if(t.gameObject.activeSelf)
			{
				// Each active child must carry this component; its own DisableImagaes applies the
				// flags set here.
				LazyLoadManager newLazyLoadM = t.GetComponent<LazyLoadManager>();
				width = t.GetComponent<RectTransform>().rect.width + spacing;
				currentPos += width;
				currentPosW += width;

				if((currentPos > to + width && currentPosW > to + width) || (currentPos < from - width && currentPosW < from - width))
				{
					newLazyLoadM.hideDisabledElements = true;
					newLazyLoadM.showDisabledElements = false;
				}
				else
				{
					newLazyLoadM.hideDisabledElements = false;
					newLazyLoadM.showDisabledElements = true;
				}
				newLazyLoadM.DisableImagaes();

			}
		}
	}

	public void SetPathForImage(string p)
	{
		pathForImage = p;
	}

	IEnumerator LoadImageCorutine()
	{
		startedLoading = true;
		if(shine != null)
		{
			shine.SetActive(true);
		}
		ResourceRequest request = Resources.LoadAsync(pathForImage);
		yield return request;
		texture = request.asset as Texture2D;

		if(texture != null && imageObj != null)
		{
			Sprite image = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.0f,0.0f) );
			imageObj.GetComponent<Image>().enabled = true;
			imageObj.GetComponent<Image>().sprite = image;
		}

		if(imageObj != null)
		{
			StartCoroutine(LerpAlphaOnImage());
		}

	}

	/// <summary>
	/// Raises alpha from its current value toward 1 over 0.6 seconds, one step per frame.
	/// </summary>
	IEnumerator LerpAlphaOnImage()
	{
		float currentTime = 0.0f;

		Color c = imageObj.GetComponent<Image>().color;
		float startA = c.a;

		float duration = 0.6f;

		while(currentTime < duration)
		{
			c.a = Mathf.Lerp(startA,1.0f,currentTime/duration);
			imageObj.GetComponent<Image>().color = c;
			currentTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// StartCoroutine runs to the first yield at once, so startedLoading is already true and the
	/// DisableImagaes call below does not start another load.
	/// </summary>
	public void LoadImage()
	{
		StartCoroutine(LoadImageCorutine());
		showDisabledElements = true;
		DisableImagaes();
	}

	#region IBeginDragHandler implementation
	public void OnBeginDrag (PointerEventData eventData)
	{
		GlobalVariables.clickedOnGUI = true;
	}
	#endregion

	#region IEndDragHandler implementation
	public void OnEndDrag (PointerEventData eventData)
	{
		GlobalVariables.clickedOnGUI = false;
	}
	#endregion

	#region IPointerDownHandler implementation
	public void OnPointerDown (PointerEventData eventData)
	{
		GlobalVariables.clickedOnGUI = true;
	}
	#endregion

	#region IPointerUpHandler implementation
	/// <summary>
	/// A release ending a drag leaves clearing the flag to OnEndDrag.
	/// </summary>
	public void OnPointerUp (PointerEventData eventData)
	{
		if(!eventData.dragging)
		{
			GlobalVariables.clickedOnGUI = false;
		}
	}
	#endregion
}
