/*
 * Builds a paged item list screen with category tabs. InitMenuScreen picks the default category
 * and fetches its items. It then loads the scene, synchronously or asynchronously, and runs
 * OnBasePanelLoaded before reporting the panel as loaded. That handler finds the title, tab and
 * page panels and builds an ItemPageView around a board made by the subclass from the scene's
 * "board" panel. It also wires the paging, category and sort buttons, then removes that template
 * panel. Items is the single list the screen works from, and its setter passes each new list on to
 * the page view.
 */
using Cydetec;
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class AbstractItemScreen : AbstractMenuScreen
{
    private List<Item> items;

    protected AbstractItemScreen()
    {
    }

    protected abstract string SceneName
    {
        get;
    }

    protected UIPanel BasePanel
    {
        get;
        set;
    }

    protected UIPanel TitlePanel
    {
        get;
        set;
    }

    protected UIPanel PagePanel
    {
        get;
        set;
    }

    protected ItemPageView PageView
    {
        get;
        set;
    }

    protected ItemCategory Category
    {
        get;
        set;
    }

    protected List<Item> Items
    {
        get
        {
            return items;
        }
        // InitMenuScreen assigns Items before the scene has loaded, when PageView is still null,
        // so the forward is skipped then and the list is instead given to CreatePage.
        set
        {
            items = value;
            if (PageView != null)
            {
                PageView.Items = value;
            }
        }
    }

    protected virtual ItemCategory DefaultCategory
    {
        get
        {
            return ItemCategory.Battle;
        }
    }

    protected virtual bool EnableAsync
    {
        get
        {
            return false;
        }
    }

    protected override void InitMenuScreen(Action<UIPanel> loaded)
    {
        Category = DefaultCategory;
        Items = GetList(Category);
        
        if (EnableAsync)
        {
            BasePanel = UIPanel.CreatePanelFromSceneAsync(SceneName, p =>
            {
                OnBasePanelLoaded(p);

                loaded(p);
            });
        }
        else
        {
            BasePanel = UIPanel.CreatePanelFromScene(SceneName, p =>
            {
                OnBasePanelLoaded(p);

                loaded(p);
            });
        }
    }

    private void OnBasePanelLoaded(UIPanel panel)
    {
        TitlePanel = panel["stock_item"] as UIPanel;
        SetZennyPanel();
        SetCategoryPanel(panel["tab"] as UIPanel);

        PagePanel = panel["panelpage"] as UIPanel;
        UIPanel orgBoardPanel = panel["board"] as UIPanel;

        // orgBoardPanel is handed to CreateItemBoard here and removed from the scene only at the
        // end of this method.
        PageView = ItemPageView.CreatePage(Items, Category, CreateItemBoard(orgBoardPanel), PagePanel["on"], PagePanel["off"]);
        Add(PageView);

        PagePanel["button_next"].Click += view => {
            // Input stays off until the page transition reports completion, so another tap cannot
            // start a second transition midway.
            UserInteraction = false;
            PageView.NextPage(() => {
                UserInteraction = true;
            });
        };
        PagePanel["button_back"].Click += view => {
            UserInteraction = false;
            PageView.PrevPage(() => {
                UserInteraction = true;
            });
        };

        if (panel["tab"] != null)
        {
            SetSortButton(panel["tab"]["button_sort"]);
        }

        SetItemNumber();
        SetPage();
        SetOtherPanel(panel);

        orgBoardPanel.RemoveSelf();
    }

    private void SetCategory(ItemCategory category)
    {
        // Re-selecting the current tab does nothing, unless no list has been loaded yet.
        if (Category == category && Items != null)
        {
            return;
        }

        Category = category;
        PageView.Category = category;
        Items = GetList(category);
        
        SetItemNumber();
        SetPage();
    }

    protected virtual void SetItemNumber()
    {
        if (TitlePanel != null)
        {
            (TitlePanel["name"] as UIPanel).ForEach(v => v.Active = false);
            // Every child of "name" is hidden, then only the one named after the category in lower
            // case, such as "battle", is shown.
            TitlePanel["name"][Category.ToString().ToLower()].Active = true;

            if (TitlePanel["num_now"] != null)
            {
                (TitlePanel["num_now"] as UINumber).Number = Items.Count;
            }
        }
    }

    protected void SetPage()
    {
        PageView.UpdatePage();
    }

    private void SetSortButton(UIView view)
    {
        if (view != null)
        {
            view.Click += v => {
                Items = GetSortedList();
            };
        }
    }

    protected virtual List<Item> GetSortedList()
    {
        // The bag itself is reordered, and the list is then read again from the bag in its new
        // order.
        ItemBag.Sort(Category);
        return GetList(Category);
    }

    protected abstract AbstractItemBoard CreateItemBoard(UIPanel panel);

    protected Item GetItem(int index)
    {
        // Turns a slot index on the current page into a list index: with Now 1 and PageCount 8,
        // slot 3 gives item 11.
        return Items[PageView.Now * PageView.PageCount + index];
    }

    protected virtual List<Item> GetList(ItemCategory category)
    {
        return ItemBag.FindAll(category);
    }

    protected virtual void SetZennyPanel()
    {
        if (BasePanel["stock_money"] != null)
        {
            (BasePanel["stock_money"]["num"] as UINumber).Number = Party.Zenny;
        }
    }

    protected virtual void SetCategoryPanel(UIPanel panel)
    {
        // Each tab button is optional, and only those present in the scene get a handler.
        if (panel["item_battle"] != null)
        {
            panel["item_battle"].Click += v => {
                SetCategory(ItemCategory.Battle);
            };
        }
        if (panel["item_equip"] != null)
        {
            panel["item_equip"].Click += v => {
                SetCategory(ItemCategory.Equip);
            };
        }
    }

    protected virtual void SetOtherPanel(UIPanel panel)
    {
    }
}
