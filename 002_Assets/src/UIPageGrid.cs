/*
 * Lays out items across pages of a UIGrid, itemsPerPage to a page, and pages through them with a
 * spring-scrolled panel. AddItem fills the last page and clones PageTemplate under PageGrid when
 * that page is full, naming each item from a running counter; Pages caches the page grids in
 * order. RemoveItem destroys an item and flags the grid for Sort, which reflows every item in name
 * order and trims empty trailing pages. nextPage, prevPage and gotoPage keep m_currentPage
 * one-based, scroll to that page and refresh the arrows and label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using HOA.Helpers;
using HOA.UI;

public class UIPageGrid : MonoBehaviour {

	public UILabel pageLabel;
	public UIButton RightButton;
	public UIButton LeftButton;
	public UIDraggablePanel dragPanel;
	public int itemsPerPage = 6;
	private int m_currentPage = 1;
	public UIGrid PageGrid;
	public GameObject PageTemplate;
	private bool bNeedsSorting = false;
	private int itemCount = 0;
	private List<UIGrid> Pages = new List<UIGrid>(); //Cache for pages so we don't have to go hunting

	public int CurrentPage { get { return m_currentPage; } }

	public virtual GameObject AddItem(GameObject prefab)
	{
		if (Pages.Count == 0) addPage();

		int index = Pages.Count - 1;

		// A new page is appended at the end of Pages, so index + 1 is exactly its position.
		if (Pages[index].transform.childCount >= itemsPerPage) {
			index++;
			addPage();
		}

		GameObject child = NGUITools.AddChild(Pages[index].gameObject, prefab);
		if(child != null) {
			child.name = itemCount + "_";
			itemCount++;
			repositionPage(Pages[index]);
		}

		return child;
	}
	private void addPage() {
		GameObject newPage = NGUITools.AddChild(PageGrid.gameObject, PageTemplate);
		Pages.Add(newPage.GetComponent<UIGrid>());
		// The whole PageGrid is repositioned, which lays out the pages themselves rather than the
		// new page's items.
		repositionPage(PageGrid);
	}
	
	public void RepositionNow() {
		for( int i = 0; i < Pages.Count; i++) {
			repositionPage(Pages[i]);
		}
	}

	private void repositionPage(UIGrid page) {
		page.Reposition();
		
		UI_CenterChildren centerChildren = page.GetComponent<UI_CenterChildren>();		
		if(centerChildren != null) {
			centerChildren.repositionNow = true;
		}
	}

	public void nextPage()
	{
		m_currentPage = m_currentPage + 1;
		// With no pages this clamps to 0, and gotoPage then only refreshes the arrows.
		if(m_currentPage > Pages.Count) m_currentPage = Pages.Count;
		gotoPage(m_currentPage);
	}

	public void prevPage()
	{
		m_currentPage = m_currentPage - 1;
		if(m_currentPage < 1) m_currentPage = 1;
		gotoPage(m_currentPage);
	}

	public void gotoPage(int pagenum)
	{
		if(pagenum <= Pages.Count && pagenum > 0) {
			m_currentPage = pagenum;
			Vector3 springPos = Pages[ m_currentPage-1 ].transform.localPosition;
			// Springing the panel to the page's negated x brings that page to the panel's origin.
			springPos.x = springPos.x * -1;
			SpringPanel.Begin(dragPanel.gameObject, springPos, 10);
		}
		UpdateArrows();
	}
	
	public void UpdateArrows() {
		if (RightButton != null) {
			// Both arrows stay disabled with a single page; the label puts the current page and
			// the page count between the localized ui_generic_page and ui_generic_of texts.
			RightButton.isEnabled = (m_currentPage < Pages.Count) && Pages.Count > 1;
		}
		if (LeftButton != null) {
			LeftButton.isEnabled = (m_currentPage > 1) && Pages.Count > 1;
		}
		if (pageLabel != null) {
			pageLabel.text = Localization.Localize("ui_generic_page") + " " + m_currentPage + " " + Localization.Localize("ui_generic_of") + " " + Pages.Count;
		}
	}

	public void gotoPage(GameObject pageObject) {
		for( int i = 0; i < Pages.Count; i++) {
			if(Pages[i].gameObject == pageObject) {
				gotoPage(i + 1);
				break;
			}
		}
	}
	
	public GameObject getItemByName(string itemName)
	{
		for(int i=0; i<Pages.Count; i++) {
			foreach(Transform item in Pages[i].transform) {
				// Matches the text after the first underscore; a name without one gives IndexOf
				// -1, so the whole name is compared.
				if(item.name.Substring(item.name.IndexOf("_")+1) == itemName) {
					return item.gameObject;
				}
			}
		}
		
		return null;
	}

	public void RemoveItem(string itemName) {
		GameObject target = getItemByName(itemName);
		if(target != null) {
			NGUITools.Destroy(target);
			// The removal leaves a gap in its page, which Sort closes.
			bNeedsSorting = true;
		}
	}

	public void Sort()
	{
		if (!bNeedsSorting) return;

		List<GameObject> children = new List<GameObject>();
		// Move items out of the pages and into the main list
		foreach(UIGrid page in Pages) {
			List<Transform> pageItems = new List<Transform>();
			// Children are copied to a list first, because reparenting them while enumerating the
			// page's transform would change what is being enumerated.
			foreach(Transform item in page.transform) pageItems.Add(item);
			foreach(Transform item in pageItems) {
				item.parent = PageGrid.transform;
				children.Add(item.gameObject);
			}
		}
		
		children.Sort(new AlphanumComparatorFast());
		
		int pageIndex = 0;
		
		// add them back into their pages
		foreach(GameObject item in children) {
			if (Pages[pageIndex] == null) addPage();
			item.transform.parent = Pages[pageIndex].transform;
			// Once a page holds itemsPerPage items it is laid out, and filling moves on to the
			// next cached page.
			if(Pages[pageIndex].transform.childCount >= itemsPerPage) {
				repositionPage(Pages[pageIndex]);
				pageIndex++;
			}
		}
		
		// The last, partly filled page is laid out here, since the loop lays out only full pages.
		if ((pageIndex < Pages.Count) && (Pages[pageIndex] != null))
			repositionPage(Pages[pageIndex]);
			
		// clean up by deleting any pages that are empty starting from the end
		for(int i = Pages.Count - 1; i >= 0; i--) {
			// Under Unity's equality a destroyed page compares equal to null and is dropped; the
			// trim stops at the first non-empty page counting from the end.
			if (Pages[i] != null)
			{
				if(Pages[i].transform.childCount == 0) {
					NGUITools.Destroy(Pages[i].gameObject);
					Pages.RemoveAt(i);
				} else {
					break;
				}
			}
			else
				Pages.RemoveAt(i);
		}
	}

	public void Show() { NGUITools.SetActive(dragPanel.gameObject, true); }
	public void Hide() { NGUITools.SetActive(dragPanel.gameObject, false); }
	
	/// <summary>
	/// Only the counter and the arrows are reset; the panel is not scrolled.
	/// </summary>
	public void Reset() { m_currentPage = 1; UpdateArrows(); }
	

	/// <summary>
	/// Orders objects by name, comparing runs of digits by their numeric value.
	/// </summary>
	public class AlphanumComparatorFast: IComparer<GameObject>
	{
		/// <summary>
		/// Splits both names into runs that are all digits or all non-digits and compares them pair
		/// by pair, digit runs by int value and others with string.CompareTo. The first unequal
		/// pair decides the order, and a null name makes the pair compare equal.
		/// </summary>
		public int Compare(GameObject x, GameObject y)
		{
			string s1 = x.name;
			if (s1 == null) {
				return 0;
			}
			
			string s2 = y.name;
			if (s2 == null) {
				return 0;
			}
			
			int len1 = s1.Length;
			int len2 = s2.Length;
			int marker1 = 0;
			int marker2 = 0;
			
			// Walk through two the strings with two markers.
			while (marker1 < len1 && marker2 < len2) {
				char ch1 = s1[marker1];
				char ch2 = s2[marker2];
				
				// Some buffers we can build up characters in for each chunk.
				char[] space1 = new char[len1];
				int loc1 = 0;
				char[] space2 = new char[len2];
				int loc2 = 0;
				
				// Walk through all following characters that are digits or
				// characters in BOTH strings starting at the appropriate marker.
				// Collect char arrays.
				do {
					space1[loc1++] = ch1;
					marker1++;
					
					if (marker1 < len1) {
						ch1 = s1[marker1];
					} else {
						break;
					}
				} while (char.IsDigit(ch1) == char.IsDigit(space1[0]));
				
				do {
					space2[loc2++] = ch2;
					marker2++;
					
					if (marker2 < len2) {
						ch2 = s2[marker2];
					} else {
						break;
					}
				} while (char.IsDigit(ch2) == char.IsDigit(space2[0]));
				
				// If we have collected numbers, compare them numerically.
				// Otherwise, if we have strings, compare them alphabetically.
				string str1 = new string(space1);
				string str2 = new string(space2);
				
				int result;
				
				if (char.IsDigit(space1[0]) && char.IsDigit(space2[0])) {
					// A digit run too long for int makes int.Parse throw OverflowException.
					int thisNumericChunk = int.Parse(str1);
					int thatNumericChunk = int.Parse(str2);
					result = thisNumericChunk.CompareTo(thatNumericChunk);
				} else {
					result = str1.CompareTo(str2);
				}
				
				if (result != 0) {
					return result;
				}
			}
			// If every compared pair ties, the shorter name sorts first.
			return len1 - len2;
		}
	}
}
