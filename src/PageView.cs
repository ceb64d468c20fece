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
        Image Image = UnityEngine.Object.Instantiate<Image>(this.pagePrefab);
        Image.transform.SetParent(this.pageContainer, false);
        this.pages.Add(Image);
    }

    public void RemovePage(int index)
    {
        Image Image = this.pages[index];
        this.pages.Remove(Image);
        UnityEngine.Object.Destroy(Image.gameObject);
    }

    public void SelectPage(int index)
    {
        int count = this.pages.Count;
        for (int i = 0; i < count; i++)
        {
            Image Image = this.pages[i];
            Sprite sprite = (i != index) ? this.disablePage : this.enablePage;
            Image.sprite = sprite;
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
