/*
 * Drives the in-game HUD: bar fills, ammo and weapon labels, reload and hit marks, the danger
 * warning, and which radar shows. Reload shows its mark and starts a coroutine that hides it after
 * the given time and then calls the player's ReloadComplete. QuitToMenu clears the objectives and
 * the room's enemies, then returns to the main menu with a refreshed top bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The in-game HUD: bars, ammo, marks, radars and the way back to the menu.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public Image HealthBar;
    public Image ArmorBar;
    public Text AmmoLabel;
    public Text WeaponLabel;
    public GameObject ReloadMark;
    public GameObject HitMark;
    public GameObject DangerWarning;
    public GameObject CoverJumpButton;
    public Radar firstRadar;
    public Radar secondRadar;
    public float HitMarkTime = 0.5f;

    public void Init()
    {
        instance = this;
    }

    public void QuitToMenu()
    {
        GameManager.instance.GameStarted = false;
        ObjectiveManager.instance.ClearObjectives();
        // The list is cleared after the loop, not during it, because removing from a List inside a
        // foreach over it throws.
        foreach (Enemy enemy in LevelManager.instance.currentRoom.Enemies)
        {
            Destroy(enemy.gameObject);
        }
        LevelManager.instance.currentRoom.Enemies.Clear();
        MenuManager.instance.UpdateTopbar();
        MenuManager.instance.ShowMainMenu();
    }

    public void SetCurrentRadar(int level)
    {
        // Level 0 shows only firstRadar; any other value, including a negative one, shows only
        // secondRadar.
        firstRadar.gameObject.SetActive(level == 0);
        secondRadar.gameObject.SetActive(level != 0);
    }

    /// <summary>
    /// Minutes and seconds: 75 gives "1:15"; no time left gives "0:00".
    /// </summary>
    public string ConvertToTime(float seconds)
    {
        // The time is truncated and clamped: 59.9 gives "0:59", -3 gives "0:00" and 3600 gives
        // "60:00".
        int total = seconds > 0 ? Mathf.FloorToInt(seconds) : 0;
        return (total / 60) + ":" + (total % 60).ToString("00");
    }

    public void PlayerHealthBar(Database.CharacterStats stats)
    {
        HealthBar.fillAmount = stats.Health / stats.MaxHealth;
    }

    public void PlayerArmorBar(float armor, float max)
    {
        ArmorBar.fillAmount = max > 0 ? armor / max : 0;
    }

    public void SetAmmo(int clip, int ammo)
    {
        AmmoLabel.text = clip + "/" + ammo;
    }

    public void SetWeaponLabel(Weapon weapon)
    {
        WeaponLabel.text = weapon.NameIngame;
    }

    public void Reload(float time)
    {
        ReloadMark.SetActive(true);
        StartCoroutine(ReloadTimer(time));
    }

    IEnumerator ReloadTimer(float time)
    {
        yield return new WaitForSeconds(time);
        ReloadMark.SetActive(false);
        GameManager.instance.player.ReloadComplete();
    }

    /// <summary>
    /// Shows the hit mark turned toward the source, as seen from the player.
    /// </summary>
    public void GetDamage(Transform player, Transform source)
    {
        // This is the source's yaw relative to the player's facing. With the player facing 90
        // degrees and the source due north at yaw 0, the angle is -90 and the mark's z rotation
        // becomes 90.
        float angle = Quaternion.LookRotation(source.position - player.position).eulerAngles.y - player.eulerAngles.y;
        HitMark.transform.localRotation = Quaternion.Euler(0, 0, -angle);
        HitMark.SetActive(true);
        // Each hit schedules its own hide. With hits 0.3 s apart and HitMarkTime at 0.5, the first
        // timer hides the mark 0.2 s after the second hit.
        Invoke("HideHitMark", HitMarkTime);
    }

    void HideHitMark()
    {
        HitMark.SetActive(false);
    }

    public void AlertDanger()
    {
        DangerWarning.SetActive(true);
    }

    public void StopAlertDanger()
    {
        DangerWarning.SetActive(false);
    }
}
