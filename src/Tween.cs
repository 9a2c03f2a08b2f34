/*
 * Drives the main screen's slide animations with DOTween. It moves the top and bottom bars and the
 * room and tournament containers along X or Y to targets worked out from their sizeOf() size, the
 * screen height or the main background. Durations come from Vars.Instance. Most helpers first
 * check MainScreenManager.Instance.isActiveAndEnabled and return early when it fails, and then the
 * callback passed in is never invoked. Completion callbacks run from the tween's OnComplete, after
 * the delay and the slide.
 */
using DG.Tweening;
using UnityEngine;

public static class Tween {
    /// <summary>
    /// Both bars get the same delay and duration. Only the bottom bar's tween carries oncomplete,
    /// so the caller is told when the bottom slide ends.
    /// </summary>
    public static void hideTopBottomBars(float delay, TweenCallback oncomplete) {
        hideTopBar(delay);
        hideBottomBar(delay, oncomplete);
    }

    public static void showTopBottomBars(float delay, TweenCallback oncomplete) {
        showTopBar(delay);
        showBottomBar(delay, oncomplete);
    }

    private static void showTopBar(float delay) {
        // When the main screen is inactive, nothing moves and no callback is scheduled.
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        MainScreenManager.Instance.topBar.SetActive(true);
        MainScreenManager.Instance.topBar.transform.position = new Vector2(MainScreenManager.Instance.topBar
            .sizeOf().width / 2,
            MainScreenManager.Instance.topBar.transform.position.y);
        // The top bar moves to Screen.height. Its completion re-enables the coin shine and starts
        // it, so the shine begins only after the bar is back in view.
        MainScreenManager.Instance.topBar.transform.DOMoveY(Screen.height, Vars.Instance.animation_slide_duration)
            .SetDelay(delay)
            .SetEase(Ease.OutSine)
            .OnComplete(() => {
                MainScreenManager.Instance.coinShine.disable = false;
                MainScreenManager.Instance.coinShine.shine();
            });
    }

    private static void showBottomBar(float delay, TweenCallback oncomplete) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        MainScreenManager.Instance.bottomBar.SetActive(true);
        MainScreenManager.Instance.bottomBar.transform.position = new Vector2(
            MainScreenManager.Instance.bottomBar.sizeOf().width * 0.5f,
            MainScreenManager.Instance.bottomBar.transform.position.y);
        // Target Y is half the bar's height. For example, a bar 100 tall ends at Y 50.
        MainScreenManager.Instance.bottomBar.transform
            .DOMoveY(MainScreenManager.Instance.bottomBar.sizeOf().height / 2, Vars.Instance.animation_slide_duration)
            .SetDelay(delay)
            .SetEase(Ease.OutSine)
            .OnComplete(oncomplete);
    }

    private static void hideTopBar(float delay) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        // The shine is disabled before the bar starts leaving. The showTopBar completion is what
        // turns it back on.
        MainScreenManager.Instance.coinShine.disable = true;
        // The target is above the screen top. For a 1080 screen and a bar 100 tall, the target is
        // 1080 + 150 = 1230.
        MainScreenManager.Instance.topBar.transform
            .DOMoveY(
                Screen.height +
                MainScreenManager.Instance.topBar.sizeOf().height * 1.5f,
                Vars.Instance.animation_slide_duration)
            .SetDelay(delay)
            .SetEase(Ease.InOutQuart)
            .OnComplete(() => {
                MainScreenManager.Instance.topBar.SetActive(false);
            });
    }

    private static void hideBottomBar(float delay, TweenCallback oncomplete) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        var bottomBar = MainScreenManager.Instance.bottomBar;
        // The target is below the screen bottom by three quarters of the height. For example,
        // height 100 gives -75.
        bottomBar.transform
            .DOMoveY(-(bottomBar.sizeOf().height * 0.75f), Vars.Instance.animation_slide_duration)
            .SetDelay(delay)
            .SetEase(Ease.InOutQuart)
            .OnComplete(() => {
                bottomBar.SetActive(true);
                oncomplete();
            });
    }

    /// <summary>
    /// This has no main-screen guard, so it always activates the object and always schedules the
    /// tween.
    /// </summary>
    public static void slide_center(GameObject obj, float delay, TweenCallback onComplete) {
        obj.SetActive(true);
        obj.transform.DOMoveX(obj.sizeOf().width / 2, Vars.Instance.animation_gamescontainer_duration)
            .SetEase(Ease.InOutQuint)
            .SetDelay(delay)
            .OnComplete(onComplete);
    }

    /// <summary>
    /// This centres vertically on half of the main background's height, not the object's own
    /// height.
    /// </summary>
    public static void slide_down_to_center(GameObject obj, float delay, TweenCallback onComplete) {
        obj.SetActive(true);
        obj.transform.DOMoveY(MainScreenManager.Instance.mainBackground.gameObject.sizeOf().height / 2,
            Vars.Instance.animation_gamescontainer_duration)
            .SetEase(Ease.InOutQuint).SetDelay(delay).OnComplete(onComplete);
    }

    public static void slide_left(GameObject obj, float delay, TweenCallback oncomplete) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        // Local Y is reset to 0 before the X slide starts, so the object moves along a fixed row.
        obj.transform.localPosition = new Vector2(obj.transform.localPosition.x, 0);
        // The object moves to -width/2. When the slide ends it is deactivated, then the optional
        // callback runs.
        obj.transform.DOMoveX(-(obj.sizeOf().width / 2), Vars.Instance.animation_slide_duration)
            .SetEase(Ease.InOutQuint)
            .SetDelay(delay).OnComplete(
                () => {
                    obj.SetActive(false);
                    if (oncomplete != null) {
                        oncomplete();
                    }
                });
    }

    public static void slide_down(GameObject obj, float delay, TweenCallback oncomplete) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        obj.transform
            .DOMoveY(-(obj.sizeOf().height / 2), Vars.Instance.animation_slide_duration)
            .SetEase(Ease.InOutQuint)
            .SetDelay(delay)
            .OnComplete(() => {
                if (oncomplete != null) {
                    oncomplete();
                    obj.SetActive(false);
                }
            });
    }

    public static void slide_right(GameObject obj, float delay, TweenCallback oncomplete) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        obj.transform.localPosition = new Vector2(obj.transform.localPosition.x, 0);
        // The target X is 1.5 × width. For example, width 1920 gives 2880.
        obj.transform.DOMoveX(obj.sizeOf().width + obj.sizeOf().width / 2,
            Vars.Instance.animation_slide_duration)
            .SetEase(Ease.InOutQuint).SetDelay(delay)
            .OnComplete(() => {
                obj.SetActive(false);
                if (oncomplete != null) {
                    oncomplete();
                }
            });
    }

    public static void hideNewGameButton(float delay) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }
    }

    public static void showNewGameButton(float delay, TweenCallback oncomplete) {
        if (!MainScreenManager.Instance.isActiveAndEnabled) {
            return;
        }

        // The container is shown at once, with no tween. oncomplete is then called right away and
        // must not be null.
        MainScreenManager.Instance.btn_newgame_container.SetActive(true);
        oncomplete();
    }

    public static void anim_RoomButtonsContainer_center(float delay, TweenCallback oncomplete) {
        slide_center(MainScreenManager.Instance.roomButtonsContainer.gameObject, delay, oncomplete);
    }

    public static void anim_RoomButtonsContainer_left(float delay, TweenCallback oncomplete) {
        slide_left(MainScreenManager.Instance.roomButtonsContainer.gameObject, delay, oncomplete);
    }

    public static void anim_RoomListContainer_center(float delay, TweenCallback oncomplete) {
        slide_down_to_center(MainScreenManager.Instance.roomListContainer, delay, oncomplete);
    }

    /// <summary>
    /// The right and left variants both call slide_down, so they move the container the same way.
    /// </summary>
    public static void anim_RoomListContainer_right(float delay, TweenCallback oncomplete) {
        slide_down(MainScreenManager.Instance.roomListContainer, delay, oncomplete);
    }

    public static void anim_RoomListContainer_left(float delay, TweenCallback oncomplete) {
        slide_down(MainScreenManager.Instance.roomListContainer, delay, oncomplete);
    }

    /// <summary>
    /// The tournament container enters like the room buttons, through slide_center, which has no
    /// main-screen guard.
    /// </summary>
    public static void anim_TournamentContainer_center(float delay, TweenCallback oncomplete) {
        slide_center(TournamentContainer.Instance.gameObject, delay, oncomplete);
    }

    public static void anim_TournamentContainer_right(float delay, TweenCallback oncomplete) {
        slide_right(TournamentContainer.Instance.gameObject, delay, oncomplete);
    }
}
