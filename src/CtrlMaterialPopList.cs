/*
 * Lists hero cards that can be picked as materials, for a parent that is a CtrlHeroManageTab2 or a
 * CtrlHeroManageTab3, told apart by the parent's runtime type name. setBounds builds the list and
 * two buttons, and must run before onPaint, which reads ctrlList. Button 0 asks the parent to
 * close the popup and button 1 asks it to set materials. For a tab 2 parent with a card to
 * exclude, painting also sums the experience the checked cards would give and passes it to the
 * parent's drawExp.
 */
using System;
using UnityEngine;

public class CtrlMaterialPopList : CtrlScene
{
    public CtrlMaterialList ctrlList;
    /// <summary>
    /// This card is left out of the list and, when set, is the target whose experience gain is
    /// previewed.
    /// </summary>
    HeroCard excludeCard;
    Image2D imgBar;
    Image2D imgBar2;
    /// <summary>
    /// This is 0 for a CtrlHeroManageTab2 parent and 1 for a CtrlHeroManageTab3 parent, set in
    /// setBounds and read in onPaint.
    /// </summary>
    int nType = 0;
    int upExp = 0;

    public CtrlMaterialPopList(CtrlScene parent, HeroCard excludeCard = null)
    {
        Image2D img = new Image2D("P/mat_bg");
        img.setZ(-10);
        initScale(img, 0.5f, 200L);
        this.parent = parent;
        this.excludeCard = excludeCard;
    }

    public override void setBounds(float x, float y, float w, float h)
    {
        base.setBounds(x, y, w, h);

        // The list is built here because its position depends on the bounds. Any other parent type
        // leaves nType at 0 and is cast to CtrlHeroManageTab2, and that cast throws.
        ctrlList = new CtrlMaterialList(this.excludeCard);
        ctrlList.setSceneZ(-11);
        ctrlList.setBounds(x + 10, y + 75, 400, 310);

        nType = 0;
        if (parent.GetType().Name.CompareTo("CtrlHeroManageTab3")==0)
        {
            nType = 1;
        }

        switch (nType)
        {
            case 0: ctrlList.setSelHeroCB(((CtrlHeroManageTab2)parent).onSelHero); break;
            case 1: ctrlList.setSelHeroCB(((CtrlHeroManageTab3)parent).onSelHero); break;
        }

        addChild(ctrlList);

        for (int i = 0; i < 2; i++)
        {
            Image2D img = new Image2D(IMG.BTNS, "mat_btn" + i);
            img.setZ(ctrlList.z -= 0.00001f);
            // The two buttons sit 245 pixels apart, 28 below the list, and notify IDs 0 and 1.
            CtrlButton btn = new CtrlButton(ctrlList.x + i*245 + 10, ctrlList.y + ctrlList.h + 28, img);
            btn.setNotify(new CtrlNotify(this, (long)i));
            addChild(btn);
        }
    }

    public override void release()
    {
        if (imgBar != null) imgBar.destroy(); imgBar = null;
        if (imgBar2 != null) imgBar2.destroy(); imgBar2 = null;

        base.release();
    }

    public override void onPaint()
    {
        base.onPaint();

        if (nType == 0) {
            // The counter shows the number of checked cards against 8 for tab 2 and 3 for tab 3.
            MSFont f = cg.drawString(0, ctrlList.countChecked().ToString() + "/" + (8).ToString(), this.x + this.w - 10, this.y + 17, exPlane.Anchor.TopRight);
            f.setZ(-12);
        }
        else {
            MSFont f = cg.drawString(0, ctrlList.countChecked().ToString() + "/" + (3).ToString(), this.x + this.w - 10, this.y + 17, exPlane.Anchor.TopRight);
            f.setZ(-12);
        }

        if (excludeCard != null && nType == 0)
        {
            float px = GameManager.cx - 87;
            float py = this.y + 8;

            cg.draw(IMG.BTNS, "exp_bg", px, py).setZ(-12);

            upExp = 0;
            if (ctrlList.hList.Count > 0)
            {
                for (int i = 0; i < ctrlList.hList.Count; i++)
                {
                    if (ctrlList.hList[i].bChecked)
                    {
                        // Grade is 1-based, so grade 1 reads UPGRADE_EXP[0]. For instance, an
                        // entry of 100 with a training factor of 1.5 gives 150, and a card with
                        // the same heroID as excludeCard gives five times that, 750. Half of any
                        // accumulated experience is then added, rounded down by integer division.
                        int grd = ctrlList.hList[i].hc.getGrade() - 1;
                        float exp = def.UPGRADE_EXP[grd] * def.TR_EXP[ctrlList.hList[i].hc.getTrainingLv()];
                        if (excludeCard.heroID == ctrlList.hList[i].hc.heroID)
                        {
                            exp *= 5f;
                        }
                        upExp += (int)exp;

                        if (ctrlList.hList[i].hc.getAccExp() > 0)
                        {
                            upExp += ctrlList.hList[i].hc.getAccExp() / 2;
                        }
                    }
                }
            }
            MyDebug.Log("upExp:" + upExp.ToString());
            ((CtrlHeroManageTab2)parent).drawExp(ref cg, ref imgBar, ref imgBar2,
                px + 9, py + 26, -13, excludeCard, upExp, ctrlList.hList.Count);
        }

        procBtnNotification();
    }

    public override void procBtnNotification()
    {
        // A negative ID means nothing is pending, and the ID is reset to -1 after handling, so
        // each press acts once.
        if (nNotificationID < 0) return;

        int tab = 0;
        if (parent.GetType().Name.CompareTo("CtrlHeroManageTab3") == 0)
        {
            tab = 1;
        }

        switch (nNotificationID)
        {
            case 0:
                switch (tab)
                {
                    case 0: ((CtrlHeroManageTab2)parent).closePopup();  break;
                    case 1: ((CtrlHeroManageTab3)parent).closePopup(); break;
                }
                break;
            case 1:
                switch (tab)
                {
                    case 0: ((CtrlHeroManageTab2)parent).setMaterials(); break;
                    case 1: ((CtrlHeroManageTab3)parent).setMaterials(); break;
                }
                break;
        }

        nNotificationID = -1;
    }
};

public class CtrlMaterialList : CtrlHeroListSimple
{
    HeroCard excludeCard;
    public CtrlMaterialList(HeroCard excludeCard)
    {
        this.excludeCard = excludeCard;
    }
    public override void _prepareList()
    {
        for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
        {
            HeroCard hc = Ctrl.theMainApp.heroList[Ctrl.theMainApp.heroList.Count - i - 1];
            // Walks heroList from its last entry to its first. It skips rulers, cards in training,
            // guarded cards and the excluded card itself, compared by reference. Cards already
            // flagged bMaterial start checked.
            if (!hc.getIsRuler() && hc.getIsTraining() == 0 && (object)hc != (object)excludeCard
                 && hc.getGuarder() == 0)
            {
                HeroCardS hs = new HeroCardS(this, hc, true);
                if (hc.bMaterial)
                    hs.bChecked = true;
                hList.Add(hs);
            }
        }
    }
};
