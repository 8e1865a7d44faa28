using UnityEngine;

public partial class Car {

    /// <summary>
    /// 车上路: while the road holds fewer cars than m_StartList has start points, the car's copy
    /// "RoadCar_&lt;lv&gt;" (RoadCar.Start reads the id from that name) drives under m_CarRoad,
    /// registered with RoadControl under m_CarId; the car and its slot are marked running.
    /// WayCarStatue then dresses the copy and refreshes the brand, start points and per-second gold.
    /// </summary>
    private void WayCreatCar() {
        // Start's timer is not tied to the car, so it may fire after the car was destroyed.
        if (this == null || WayCar != null) {
            return;
        }
        GameView view = ViewBase<GameView>.Instance;
        // ClickTheme empties m_StartList; the start points under m_StartArea fill it again.
        if (view.m_StartList.Count == 0) {
            for (int i = 0; i < view.m_StartArea.transform.childCount; i++) {
                view.m_StartList.Add(view.m_StartArea.transform.GetChild(i).gameObject);
            }
        }
        if (ControlsBase<RoadControl>.Instance.GetAllRoadCarObj().Count >= view.m_StartList.Count) {
            return;
        }
        WayCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/RoadCar_" + mCarLv));
        WayCar.transform.SetParent(view.m_CarRoad.transform, false);
        RoadCar roadCar = WayCar.GetComponent<RoadCar>();
        roadCar.m_CarId = m_CarId;
        roadCar.m_CarLv = mCarLv;
        roadCar.m_ParkSpaceId = m_ParkSpaceId;
        ControlsBase<RoadControl>.Instance.AddRoadCar(m_CarId, roadCar);
        m_IsRun = true;
        ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[m_ParkSpaceId].m_IsRun = true;
        WayCarStatue();
    }
}
