using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
   

    public override void OnExit()
    {
        base.OnExit();
        // Destroyed on exit and built again on the next open.
        UIPanelManager.Instance.DestroyPanel(PanelType.SettingPanel);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

   
}
