/*
 * Keeps a list of page indicator images created from a prefab under a container. A page is
 * selected by giving it the enabled sprite and every other page the disabled one. Awake creates
 * the list, so it must run before AddPage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageView : MonoBehaviour
{
    private void Awake()
    {
        this.pages = new List<Image>();
    }

    public void AddPage()
    {
        Image page = Instantiate(this.pagePrefab);
        page.transform.SetParent(this.pageContainer, false);
        this.pages.Add(page);
    }

    /// <summary>
    /// The index must be inside the list. The image is taken out of the list before its object is
    /// destroyed.
    /// </summary>
    public void RemovePage(int index)
    {
        Image page = this.pages[index];
        this.pages.Remove(page);
        UnityEngine.Object.Destroy(page.gameObject);
    }

    /// <summary>
    /// An index outside the list, such as -1, leaves every page showing the disabled sprite.
    /// </summary>
    public void SelectPage(int index)
    {
        int count = this.pages.Count;
        for (int i = 0; i < count; i++)
        {
            Image page = this.pages[i];
            Sprite sprite = (i != index) ? this.disablePage : this.enablePage;
            page.sprite = sprite;
        }
    }

    private List<Image> pages;

    [SerializeField]
    private Image pagePrefab;

    [SerializeField]
    private Transform pageContainer;

    [SerializeField]
    private Sprite enablePage;

    [SerializeField]
    private Sprite disablePage;
}
