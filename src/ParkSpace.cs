/*
 * Runs one slot of a parking grid where cars are tapped, dragged, moved, merged or swapped. Each
 * slot holds at most one car id, with 0 meaning empty. OnTouchDown starts a pick by writing shared
 * flags and the picked id into the GameView singleton, fading the car out and showing hints on
 * slots whose car has the same level. A drop on a slot runs OnDrop, which moves the car into an
 * empty slot, merges two cars of the same level, or swaps two cars. OnTouchUp clears the hints and
 * only acts on a tap without a drag, recalling a car that is out on the road. A timer every 0.5 s
 * keeps the level badge in step with the slot's child car.
 */
using DG.Tweening;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ParkSpace : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// Key of this slot in CarParkControl.m_dictParkSpaceObj; it is written into a car's
    /// m_ParkSpaceId when the car lands here, and compared against other slots so a slot never
    /// hints at itself.
    /// </summary>
    public int m_ParkSpaceId = 0;
    /// <summary>
    /// Key into CarControl.m_dictCarObj for the car parked here, with 0 meaning empty; every touch
    /// and drop branch tests this first, and the mCar setter forces it back to 0 whenever polling
    /// finds no child car.
    /// </summary>
    public int m_CarId = 0;

    /// <summary>
    /// Marks that the parked car is out on the road, with a matching entry under the same id in
    /// RoadControl.m_dictRoadCarObj; a tap then recalls it, and the flag travels with the car when
    /// it is moved or swapped.
    /// </summary>
    [HideInInspector] public bool m_IsRun = false;
    
    /// <summary>
    /// Level number text and its background, found under the LvShow child in Start and driven by
    /// SetLvShow and the mCar setter.
    /// </summary>
    Text CarLvShow;
    Transform CarLvShowBg;
    void Start()
    {
        CarLvShow = transform.Find("LvShow/Text").GetText();
        CarLvShow.text = "";
        CarLvShowBg = transform.Find("LvShow/Image");
        // Polling is started only after both badge references are cached, because the mCar setter
        // dereferences CarLvShowBg on every tick.
        AutoCheckCarlv();
    }

    //开始触摸车
    public void OnTouchDown()
    {
        Debug.Log(transform + ":OnTouchDown");
      
        // Only one pick can be active at a time: a second touch while a car is held is ignored, so
        // m_PickCarId keeps pointing at the first car.
        if (ViewBase<GameView>.Instance.m_IsTouchCar)
        {
            return;
        }

        if (m_CarId != 0)       //是否有车
        {
            ViewBase<GameView>.Instance.m_IsTouchCar = true;                    //标记是否拖车中
            ViewBase<GameView>.Instance.m_PickCarId = m_CarId;                  //记录当前车的id
            // Alpha 0 hides the real car while a copy follows the finger; OnTouchUp or OnDrop
            // later sets it back to opaque.
            ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);       //将当前车设为透明
            ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Car>().Hide();     //将当前车的摇晃特效动画关闭

            // Hints use m_dictCarObj for theme 0 and m_dictBeachCarObj for other themes. Example:
            // picking a level 3 car in slot 2 lights the tips of slots 5 and 7 if both hold level
            // 3 cars, while slot 2 is excluded by the id check.
            foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)          //遍历车位
            {
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                {
                    if (item.Value.m_CarId != 0     //当前车位有车
                        && item.Value.m_ParkSpaceId != m_ParkSpaceId    //车位id不与当前相同(车位id 不同，车id可能相同)
                        && ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictCarObj[item.Value.m_CarId].m_CarLv)      //两者车相同
                    {
                        item.Value.transform.Find("tips").gameObject.SetActive(true);   //显示对应提示
                    }
                }
                else
                {
                    if (item.Value.m_CarId != 0     //当前车位有车
                        && item.Value.m_ParkSpaceId != m_ParkSpaceId    //车位id不与当前相同(车位id 不同，车id可能相同)
                        && ControlsBase<CarControl>.Instance.m_dictBeachCarObj[m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Value.m_CarId].m_CarLv)      //两者车相同
                    {
                        item.Value.transform.Find("tips").gameObject.SetActive(true);   //显示对应提示
                    }
                }
              
            }

            ViewBase<GameView>.Instance.ShowRecycle();      //显示回收垃圾桶
        }
    }


    //结束触摸车
    public void OnTouchUp()
    {
        Debug.Log(transform + ":OnTouchUp");

        // Hints on every slot and the recycle bin are cleared on each release, whatever the
        // outcome.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)      //遍历
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);      //隐藏提示
        }

        ViewBase<GameView>.Instance.HideRecycle();      //隐藏回收垃圾桶

        // Only a tap is handled here; when GameView reports m_IsDrag the result is left to OnDrop.
        // Touching an empty slot changes nothing and does not save.
        if (m_CarId != 0 && !ViewBase<GameView>.Instance.m_IsDrag)
        {
            // Recall path: the car's road object is removed and a temporary icon flies from the
            // road position back into this slot, while the real car object stays parked.
            if (m_IsRun)
            {
                m_IsRun = false;
                Debug.Log("回收");
                //当前车位的车用图标动画和目标点图标动画做模拟，car对象不操作

                //车从车库出来，到搅拌机动画
                GameObject itemCar = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));//预制体生成
                //通过lv找sprite赋值给image
                itemCar.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);
                itemCar.GetComponent<Image>().SetNativeSize();
                // The icon is first parented to the road car's parent with worldPositionStays
                // false so it can copy the road car's local position. It is then reparented to the
                // slot's parent keeping its screen spot, so the move below runs in the slot
                // parent's local space.
                itemCar.transform.SetParent(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[m_CarId].transform.parent, false);
                //停车在原先的位置
                itemCar.transform.localPosition = ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[m_CarId].transform.localPosition;
                itemCar.transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_ParkSpaceId].transform.parent.transform, true);
                //设置图标大小
                itemCar.transform.localScale = GameConfig.StallObjDefalutScale;
                //移动的动画
                itemCar.transform.DOLocalMove(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_ParkSpaceId].transform.transform.localPosition + GameConfig.StallObjLocalPostion, 0.3f * Time.timeScale);
                //序列动画
                DOTween.Sequence().AppendInterval(0.3f * Time.timeScale).AppendCallback(() =>
                {
                    ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_IsRun = false;
                    //设置为白色
                    ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Car>().Show(0);
                });

                DOTween.Sequence().AppendInterval(0.35f * Time.timeScale).AppendCallback(() =>
                {
                    GameObject.Destroy(itemCar);
                });

                // The road object is destroyed and removed from the dictionary before
                // GetAllRoadCarObj is read, so the count below already excludes it.
                GameObject.Destroy(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[m_CarId].gameObject);
                ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(m_CarId);

                ViewBase<GameView>.Instance.m_IsTouchCar = false;
                ViewBase<GameView>.Instance.m_PickCarId = 0;

                var list = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
                // When the road is below capacity, the bonus state is turned off and the first
                // brand is shown with a short squash bounce and a count/capacity label, for
                // example 4 road cars of 6 starting slots gives "4/6".
                if (list.Count < ViewBase<GameView>.Instance.m_StartList.Count)        //查看当前聚车道上没有满 
                {
                    ViewBase<GameView>.Instance.SetBonusState(false);
                    ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                    ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);
                    DOTween.Sequence()
                        .Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(1.25f, 0.9f), 0.1f * Time.timeScale))
                        .Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                    ViewBase<GameView>.Instance.m_BrandTxt.text = list.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                }

                ViewBase<GameView>.Instance.RefreshStartArea();     //刷新聚车道区域显示
                ViewBase<GameView>.Instance.CalculationSecondGold();    //更新每秒收益

            }
            else //如果对象不是回收点，则位置重置
            {
                // Tap on a parked car that is not on the road: the pick is released and the car is
                // made visible and snapped back to the slot's anchor position.
                ViewBase<GameView>.Instance.m_IsChange = true;

                ViewBase<GameView>.Instance.m_IsTouchCar = false;
                ViewBase<GameView>.Instance.m_PickCarId = 0;

                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = Color.white;
                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Car>().Show(0);

                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].transform.localPosition = GameConfig.StallObjLocalPostion;
            }

            // Progress is saved after either tap branch, but not when the slot was empty or a drag
            // took place.
            Util.Singleton<SaveDataManager>.Instance.SaveDate();    //存储
        }
    }
    /// <summary>
    /// Clears the picked id and saves; m_IsTouchCar is not touched here, so callers that need it
    /// cleared do that themselves.
    /// </summary>
    void ResetPick()
    {
        ViewBase<GameView>.Instance.m_PickCarId = 0;
        Util.Singleton<SaveDataManager>.Instance.SaveDate();    //存储数据
    }
    //触摸离车
    public void OnDrop(PointerEventData eventData)
    {
        // Hints, the bin, and the touch and drag flags are reset before any early return, so every
        // drop ends the drag gesture even when nothing moves.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            item.Value.transform.Find("tips").gameObject.SetActive(false);     //隐藏车位的tips，不用可能说没作用
        }

        ViewBase<GameView>.Instance.HideRecycle();      //隐藏拖车垃圾桶

        ViewBase<GameView>.Instance.m_IsTouchCar = false;       //结束触摸车
        ViewBase<GameView>.Instance.m_IsDrag = false;           // 这俩比较类似true 表示触摸到车
        // A picked id of 0 means the drag did not start from a car, since OnTouchDown only records
        // an id for an occupied slot.
        if (ViewBase<GameView>.Instance.m_PickCarId == 0)       //未从车位贺车行中拖出车
        {
            return;
        }

        // A slot already taken by an object known to GiftContral refuses the drop.
        if (GiftContral.Instance.CheckParkIsHaveObject(transform))//判断要换位件是否已经有车了(garbage)
        {
            return;
        }

        // Move into an empty slot: the picked car is reparented keeping its world position, then
        // snapped to the slot anchor and made visible at once.
        if (m_CarId == 0)//要换位的件没有车
        {
            Debug.Log(transform + "换位");
            
            ViewBase<GameView>.Instance.m_IsChange = true;      //记录换位

            int parkSpaceId = 0;
            //设置车位车为透明，调用车晃动和其他touch状态的key
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.SetParent(transform, true);   //车交换父子关系
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.localPosition = GameConfig.StallObjLocalPostion;
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.GetImage().DOFade(1f, 0f);//车透明度设为1，没动画效果
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.GetComponent<Car>().Show(0);          //车取消touch状效果

            // The old slot id must be read before it is overwritten on the car; that id is then
            // used to mark the old slot empty.
            parkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;//记录要移动的车原始车位
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId = m_ParkSpaceId;//更新车位id号
            m_CarId = ViewBase<GameView>.Instance.m_PickCarId;
            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[parkSpaceId].m_CarId = 0;//原始车位号为0，即没车
            m_IsRun = ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_IsRun;     //车在路上的标记随车换到新车位

            ResetPick();        //释放变量并存档
            ViewBase<GameView>.Instance.m_IsTouchCar = false;
        }
        else if (m_CarId == ViewBase<GameView>.Instance.m_PickCarId)      //如果是同一辆车，换不换得解释
        {
            ViewBase<GameView>.Instance.m_IsChange = true;
            return;
        }
        else if (ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv == ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv)   //车辆要合并
        {
            Debug.Log("两者相同，合并");
            
            // At the maximum grade a tip pops up and no merge happens; m_IsChange lets the picked
            // car return.
            if (ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv == UserBaseInfoControl.GetMaxGrade)//是不是达到最高等级
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("已达到最高级");
                ViewBase<GameView>.Instance.m_IsChange = true;
                return;
            }

            ViewBase<GameView>.Instance.m_IsChange = false;     //拖动的车被合并掉, 不再飞回车位

            ViewBase<GameView>.Instance.Vibration();        //振动
            AudioManager.PlayEffectAudio("merger");         //播放合并音效

            ViewBase<GameView>.Instance.CarMerger();

            // The picked car's slot id is read before the car is destroyed and removed, then that
            // slot is marked empty.
            int parkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;
            GameObject.Destroy(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].gameObject);
            ControlsBase<CarControl>.Instance.m_dictCarObj.Remove(ViewBase<GameView>.Instance.m_PickCarId);//删除当前拖动车

            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[parkSpaceId].m_CarId = 0;   //该车位上车车辆为0

            // The surviving car goes half transparent while the two animated icons play over it.
            ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Car>().Hide();   //将当前车的摇晃特效动画关闭

            //合并动画
            GameObject itemCar1 = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
            // Both icons use the sprite of the level before the upgrade, because the level is only
            // raised further down.
            itemCar1.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);
            itemCar1.GetComponent<Image>().SetNativeSize();
            itemCar1.transform.SetParent(transform, false);
            itemCar1.transform.localPosition = GameConfig.StallObjLocalPostion;
            itemCar1.transform.localScale = GameConfig.StallObjDefalutScale;

            GameObject itemCar2 = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
            itemCar2.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);
            itemCar2.GetComponent<Image>().SetNativeSize();
            itemCar2.transform.SetParent(transform, false);
            itemCar2.transform.localPosition = GameConfig.StallObjLocalPostion;
            itemCar2.transform.localScale = GameConfig.StallObjDefalutScale;

            // mTime shortens the whole merge timeline: 0.14 s apart, 0.28 s shaking, 0.07 s
            // together, 0.49 s in total at timeScale 1, which matches the 0.7 × 0.7 = 0.49 s delay
            // of the finishing callback.
            float mTime = 0.7f;
            DOTween.Sequence().AppendCallback(() =>
            {
                // The icons slide 100 units left and right, shake, then slide back by the same
                // amount to meet at the anchor.
                itemCar1.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0, 0), 0.2f * Time.timeScale * mTime);
                itemCar2.transform.DOBlendableLocalMoveBy(new Vector3(100, 0, 0), 0.2f * Time.timeScale * mTime);
            }).AppendInterval(0.2f * Time.timeScale * mTime).AppendCallback(() =>
            {
                itemCar1.transform.DOShakePosition(0.4f * Time.timeScale * mTime, new Vector3(10, 10, 0f), 10, 90, false, true);
                itemCar2.transform.DOShakePosition(0.4f * Time.timeScale * mTime, new Vector3(10, 10, 0f), 10, 90, false, true);
            }).AppendInterval(0.4f * Time.timeScale * mTime).AppendCallback(() =>
            {
                itemCar1.transform.DOBlendableLocalMoveBy(new Vector3(100, 0, 0), 0.1f * Time.timeScale * mTime);
                itemCar2.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0, 0), 0.1f * Time.timeScale * mTime);
            });

            // The level is raised at once rather than when the animation ends, so the count below
            // and addExp use the new level. Example: two level 3 cars become level 4, and
            // GetCarCount[3] is incremented.
            ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv = ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv + 1;    //车lv增加（合成）
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv - 1]++;//统计当前车合成次数

            // Finishing callback: removes the icons, refreshes the car's data, counts the
            // achievement, checks for a new unlock, restores the car and plays the effects.
            DOTween.Sequence().AppendInterval(0.7f * Time.timeScale * mTime).AppendCallback(() =>
            {
                if (GuidePanel.Instance != null)
                {
                    GuidePanel.Instance.ClickGuide(0f);
                }

                GameObject.Destroy(itemCar1);
                GameObject.Destroy(itemCar2);

                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].InitCar();     //更新当前合成车的数据
                #region 成就相关
                //成就相关
                int lv = ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv;
                AchieveTask.Instance.MergeCar(lv);//合成成就计数
                #endregion

                // A new unlock happens only when the merged level exceeds the player's highest
                // unlocked level; for example, with 5 unlocked and a merge to 6, the unlock level
                // becomes 6 and today's unlock count rises by 1.
                if (ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv > ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv())//lv是否大于玩家最大解锁进度
                {
                    AudioManager.PlayEffectAudio("lvup");//播放升级音效
                    ControlsBase<UserBaseInfoControl>.Instance.setUnlockCarLv(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);//更新解锁车lv进度
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar += 1;//解锁+1
                    ControlsBase<UserBaseInfoControl>.Instance.AddUnlockCarExp();   //经验+

                    int currentLv = ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv;
                    MergeNewCar_After(currentLv);//判断展示弹窗

                    ViewBase<GameView>.Instance.RefreshView();
                }

                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Image>().color = Color.white;
                // The car is shown with the per-second coin value of its new level, looked up
                // through CarPrice.
                ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Car>().Show(CarPrice.Instacen.GetCarInfo(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].GetComponent<Car>().m_CarLv).CoinBySeconds);

                // 合成特效
                GameObject effect = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_hecheng"));
                effect.transform.SetParent(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].transform.parent, false);
                // The merge effect is parented next to the car and destroyed after 1 s scaled by
                // timeScale.
                DOTween.Sequence().AppendInterval(1f * Time.timeScale).AppendCallback(() =>
                {
                    GameObject.Destroy(effect);
                });

                // The picked id is only cleared here, after the merge animation, so it stays set
                // while the animation runs.
                ResetPick();

                // The effect position is captured now; 0.5 s later a trail spawns there, flies to
                // the experience bar found by its path under Canvas in 1 s, and is destroyed at
                // 1.2 s. The inner timer is tied to this component's lifetime.
                var pos = effect.transform.position;
                UniRx.Observable.Timer(System.TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
                {
                    var jingyaneffect = Resources.Load<GameObject>("Prefab/Effect/bs/effect_JinYanTuoWei");
                    var jingyaneffectinst = Object.Instantiate(jingyaneffect);
                    var expBar = UnityEngine.GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Top/progress/Image");
                    jingyaneffectinst.transform.position = pos;
                    jingyaneffectinst.transform.SetParent(this.transform);
                    jingyaneffectinst.transform.DOMove(expBar.position, 1f);
                    UniRx.Observable.Timer(System.TimeSpan.FromSeconds(1.2f)).Subscribe(_1 =>
                    {
                        Object.Destroy(jingyaneffectinst);
                    }).AddTo(this);
                });

                ViewBase<GameView>.Instance.CalculationSecondGold();    //刷新每秒收益
            }).Append(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale * mTime))
            .Append(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale * mTime));

            // Experience equal to the new level is added at once, before the animation finishes.
            ControlsBase<UserBaseInfoControl>.Instance.addExp(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);    //界面上方进度条经验增加（lv不同经验不同）
        }
        else   //与车位上的另一辆车交换位置
        {
            Debug.Log("位置交换");
            // Swap with a car of another level: the picked car is made opaque at once, since
            // OnTouchDown had hidden it.
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].GetComponent<Image>().DOFade(1f, 0f);
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].GetComponent<Car>().Show(0);

            ViewBase<GameView>.Instance.m_IsChange = false;

            // The first icon starts in the picked car's old slot, is reparented here keeping its
            // screen spot and slides to the anchor in 0.2 s. During the slide the real car is half
            // transparent and hidden, then shown again.
            GameObject itemCar1 = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
            itemCar1.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv);
            itemCar1.GetComponent<Image>().SetNativeSize();
            itemCar1.transform.SetParent(ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.parent, false);
            itemCar1.transform.localPosition = GameConfig.StallObjLocalPostion;
            itemCar1.transform.localScale = GameConfig.StallObjDefalutScale;

            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.SetParent(transform, true);   //交换父子关系
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].transform.localPosition = GameConfig.StallObjLocalPostion;    //设置当前车的位置由车位给出
            Car car1 = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId];

            DOTween.Sequence().AppendCallback(() =>
            {
                car1.GetComponent<Image>().DOFade(0.5f, 0f);
                car1.GetComponent<Car>().Hide();

                DOTween.Sequence().Append(itemCar1.transform.DOScale(GameConfig.StallObjDefalutScale, 0.1f * Time.timeScale)).Append(itemCar1.transform.DOScale(GameConfig.StallObjDefalutScale, 0.1f * Time.timeScale));
                itemCar1.transform.SetParent(transform, true);
                itemCar1.transform.DOLocalMove(GameConfig.StallObjLocalPostion, 0.2f * Time.timeScale);

                DOTween.Sequence().AppendInterval(0.2f * Time.timeScale).AppendCallback(() =>
                {
                    car1.GetComponent<Image>().DOFade(1f, 0f);
                    car1.GetComponent<Car>().Show(0);

                    DOTween.Sequence().AppendInterval(0.1f * Time.timeScale).AppendCallback(() =>
                    {
                        GameObject.Destroy(itemCar1);
                    });
                });
            });

            // Order matters here. The source slot id must be read before the next lines overwrite
            // it, and carid must be saved before m_CarId is replaced.
            int parkSpaceId = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId;
            int carid = m_CarId;
            ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_ParkSpaceId = m_ParkSpaceId;
            m_CarId = ViewBase<GameView>.Instance.m_PickCarId;

            // The displaced car goes to the picked car's former slot, and both slots exchange car
            // ids and m_IsRun. Example: car 8 from slot 2 dropped on slot 5 holding car 3 leaves
            // slot 5 with car 8 and slot 2 with car 3.
            ControlsBase<CarControl>.Instance.m_dictCarObj[carid].transform.SetParent(ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[parkSpaceId].transform, true);
            ControlsBase<CarControl>.Instance.m_dictCarObj[carid].transform.localPosition = GameConfig.StallObjLocalPostion;
            ControlsBase<CarControl>.Instance.m_dictCarObj[carid].m_ParkSpaceId = parkSpaceId;
            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[parkSpaceId].m_CarId = carid;    //都进行空间换位和赋值
            m_IsRun = ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_IsRun;     //车在路上的标记随车交换
            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[parkSpaceId].m_IsRun = ControlsBase<CarControl>.Instance.m_dictCarObj[carid].m_IsRun;

            // The second icon starts in this slot and slides into the displaced car's new slot;
            // the pick is released only when that slide ends.
            GameObject itemCar2 = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));   //视觉效果换位
            itemCar2.GetComponent<Image>().sprite = GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[carid].m_CarLv);
            itemCar2.GetComponent<Image>().SetNativeSize();
            itemCar2.transform.SetParent(transform, false);
            itemCar2.transform.localPosition = GameConfig.StallObjLocalPostion;
            itemCar2.transform.localScale = GameConfig.StallObjDefalutScale;
            Car car2 = ControlsBase<CarControl>.Instance.m_dictCarObj[carid];

            DOTween.Sequence().AppendCallback(() =>
            {
                car2.GetComponent<Image>().DOFade(0.5f, 0f);
                car2.GetComponent<Car>().Hide();

                DOTween.Sequence().Append(itemCar2.transform.DOScale(GameConfig.StallObjDefalutScale, 0.1f * Time.timeScale)).Append(itemCar2.transform.DOScale(GameConfig.StallObjDefalutScale, 0.1f * Time.timeScale));
                itemCar2.transform.SetParent(car2.transform.parent, true);
                itemCar2.transform.DOLocalMove(GameConfig.StallObjLocalPostion, 0.2f * Time.timeScale);

                DOTween.Sequence().AppendInterval(0.2f * Time.timeScale).AppendCallback(() =>
                {
                    car2.GetComponent<Image>().DOFade(1f, 0f);
                    car2.GetComponent<Car>().Show(0);
                    ResetPick();
                    DOTween.Sequence().AppendInterval(0.1f * Time.timeScale).AppendCallback(() =>
                    {
                        GameObject.Destroy(itemCar2);
                    });
                });
            });
        }
    }

    /// <summary>
    /// Grants a one-time reward per level using the PlayerPrefs key "GAME_MERGE_" plus the level.
    /// The flag is set to 1 before the reward panel opens, so later merges to that level skip it.
    /// </summary>
    private void MergeNewCar_After(int lv)
    {
        string key = "GAME_MERGE_" + lv;
        if (PlayerPrefsExtension.GetPlayerPrefsInt(key) == 0)
        {
            PlayerPrefsExtension.SetPlayerPrefsInt(key, 1);
            // The reward amount is the level's UnlockReward from CarPrice, passed to the coin
            // panel together with the current game time.
            double coins = CarPrice.Instacen.GetCarInfo(lv).UnlockReward;
            Debug.LogWarning("合成奖励:" + coins);

            var info = new ConverCoin.ConverCoinInfo()
            {
                Describe = "合成奖励",
                Data = GameClock.GetGameTime.ToString(),
                number = coins,
                CountDescribe = "synup",
            };

            string videoAdKey = AdKeyInfo.GetVideoADKey("NewCar", "合成新车");
            string interstitialAdKey = null;
            // An interstitial ad key is passed only once the player's level is 5 or more; below
            // that it stays null.
            if (ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 5)
            {
                interstitialAdKey = AdKeyInfo.GetInitADkey("NewCar", "合成新车");
            }

            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.UnlockLv, PanelType.None, info,
                videoAdKey, interstitialAdKey, (bool callback) =>
            {

            }, true);
        }
    }

    /// <summary>
    /// Cached child car transform, assigned every polling tick through the mCar setter below.
    /// </summary>
    Transform car;
    Transform mCar
    {
        // A found car shows its level and the badge background. Null shows level 0, hides the
        // background and sets m_CarId to 0, so an empty slot is always reported as empty within
        // 0.5 s.
        set
        {
            car = value;
            if (car != null)
            {
                SetLvShow(car.GetComponent<Car>().m_CarLv);
                CarLvShowBg.ShowCanvasGroup();
            }
            else
            {
                SetLvShow(0);
                m_CarId = 0;
                CarLvShowBg.HideCanvasGroup();
            }
        }
        get { return car; }
    }
    void AutoCheckCarlv()
    {
        // Every 0.5 s this looks for a direct child named "Car(Clone)"; the subscription is
        // disposed together with this component.
        UniRx.Observable.Interval(System.TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
        {
            mCar = transform.Find("Car(Clone)");
        }).AddTo(this);
    }

    /// <summary>
    /// -1 means nothing has been shown yet, so the first call always applies; later calls with an
    /// unchanged level return early, so the 0.5 s polling does not rewrite the text.
    /// </summary>
    int mLastLvInfo = -1;
    private void SetLvShow(int mlvInfo)
    {
        if (mLastLvInfo >= 0 && mLastLvInfo == mlvInfo)
            return;
        mLastLvInfo = mlvInfo;
        // Level 0 stands for no car and hides the number instead of showing "0".
        if (mlvInfo == 0)
        {
            CarLvShow.transform.HideCanvasGroup();
            return;
        }

        CarLvShow.transform.ShowCanvasGroup();
        CarLvShow.text = mlvInfo.ToString();
    }
    /// <summary>
    /// Builds the sprite path from the level, so level 4 loads "StallECO/StallIconRes/Stall (4)";
    /// it is static so the move, merge and swap animations can share it.
    /// </summary>
    public static Sprite GetParkIcon(int lv)
    {
        string iconName = string.Format("Stall ({0})", lv);

        return ResourcesLoad.Load<Sprite>("StallECO/StallIconRes/" + iconName);
    }
}
