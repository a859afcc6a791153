/*
 * One leaderboard row showing a name, a score, an optional rank and an optional avatar.
 * isPictureLoaded records whether a picture was set. Later visibility changes then reveal the
 * avatar only when it has something to show.
 */
using UnityEngine;
using System;

public class LeaderboardsTabItem : MonoBehaviour
{
    public int? Index { get; protected set; }
    public GameObject Avatar;
    public UILabel Name;
    public UILabel Score;
    public UILabel IndexLabel;
    
    private bool isPictureLoaded;
    
    public void UpdateInfo(string name, long score, int? index = null, bool isTabActive = true, Texture2D picture = null)
    {
        Index = index;

        Name.text = name;
        Score.text = score.ToString();

        UpdateInfo(picture, isTabActive);
        // A null index leaves the rank label empty, while 3 shows "3".
        IndexLabel.text = index.HasValue ? index.ToString() : string.Empty;
    }
    
    private void Start()
    {
        if (Avatar != null)
            Avatar.active = false;
    }
    
    public void UpdateInfo(Texture2D picture, bool isTabActive = true)
    {
        if (Avatar == null)
            return;

        if (picture == null)
        {
            Avatar.active = false;
            isPictureLoaded = false;
        }
        else
        {
            Avatar.active = true;
            isPictureLoaded = true;
    
            // Each row gets its own copy of the base material so setting this row's texture does
            // not change other rows.
            Material avatarMaterial = new Material(FBIntegration.Instance.avatarBaseMaterial);
            avatarMaterial.mainTexture = picture;
            Avatar.renderer.material = avatarMaterial;
            // The avatar stays hidden while the tab is inactive. Since isPictureLoaded is already
            // true, a later SetGameObjectVisible(true) will reveal it.
            Avatar.active = isTabActive;
        }
    }
    
    public void SetGameObjectVisible(bool flag)
    {
        gameObject.SetVisible(flag);
        
        if (isPictureLoaded && Avatar != null)
            Avatar.active = flag;
    }
    
    public void SetTextColor(Color color)
    {
        IndexLabel.color = color;
        Name.color = color;
        Score.color = color;
    }
}
