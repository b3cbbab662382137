/*
 * Drives the menu and the level-complete screen through scripted clicks and checks which social
 * calls get reported: Facebook logs in or out and shares by default, while a Simplified Chinese
 * language setting routes login and sharing to Weibo through the current activity. Win brings each
 * sharing test to the level-complete screen first.
 */
using UnityEngine;
using Xunit;

public class SocialTests : LevelTest
{
    [Fact]
    public void Facebook_button_logs_in_asking_email_then_logs_out()
    {
        Host.Start("Menu");
        Run("frames 1", "click FacebookButton");
        Assert.True(Reported("Facebook login (email)"));
        Assert.True(FacebookAndroid.isSessionValid());
        // The same button toggles, so a second click on a valid session logs out.
        Run("click FacebookButton");
        Assert.False(FacebookAndroid.isSessionValid());
        Assert.True(Reported("Facebook logout"));
    }

    [Fact]
    public void Weibo_button_asks_the_activity_to_authorize()
    {
        // The device language and both stored language keys are set before the menu starts, so the
        // Weibo button is the one in play.
        System.Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", "Chinese");
        PlayerPrefs.SetString("LanguageAndroid", "ChineseSimplified");
        PlayerPrefs.SetString("Language", "ChineseSimplified");
        Host.Start("Menu");
        Run("frames 1", "click WeiboButton");
        Assert.True(Reported("currentActivity.AuthorizeWeibo()"));
    }

    /// <summary>
    /// Plays Level 03, places at 45, 7 and runs until the main objective is achieved, bounded by
    /// 120.
    /// </summary>
    static void Win()
    {
        Play("Level 03");
        Place(45, 7);
        RunUntil(() => Game.IsMainObjectiveAchieved, 120);
    }

    [Fact]
    public void Facebook_share_logs_in_first_then_posts_the_level_message()
    {
        // This account name is what appears in the shared caption below.
        FacebookAndroid.AccountName = "Alice";
        Win();
        Assert.True(Active("FacebookShareButton") && !Active("WeiboShareButton"));
        Run("click FacebookShareButton");
        Assert.True(Reported("Facebook login (email)"));
        // The first click only logs in, and no dialog opens until a second click.
        Assert.False(Reported("Facebook dialog"));
        Run("click FacebookShareButton");
        Assert.True(Reported("Facebook dialog stream.publish "));
        Assert.True(Reported("caption=Alice has cleared level 3!"));
    }

    [Fact]
    public void Simplified_Chinese_shares_to_Weibo_with_the_formatted_message()
    {
        PlayerPrefs.SetString("Language", "ChineseSimplified");
        Win();
        Assert.True(Active("WeiboShareButton") && !Active("FacebookShareButton"));
        Run("click WeiboShareButton");
        Assert.True(Reported("currentActivity.AuthorizeAndPublishWeibo(\" 通过了第 3 关！\")"));

        Win();
        // The Weibo button uses the same share controller, and changing its MessageID changes the
        // published text.
        Find<ShareToFacebookController>("WeiboShareButton").MessageID = "YesExitTest";
        Run("click WeiboShareButton");
        Assert.True(Reported("currentActivity.AuthorizeAndPublishWeibo(\"是\")"));
    }

    [Fact]
    public void The_signed_in_name_is_saved_in_the_profile()
    {
        // With no login yet, the saved name falls back to "The user".
        SocialManager.FacebookSaveUserName();
        Assert.Equal("The user", GameController.Profile.UserNameFacebook);
        FacebookAndroid.loginWithRequestedPermissions(new[] { "email" });
        SocialManager.FacebookSaveUserName();
        Assert.Equal("Tester", GameController.Profile.UserNameFacebook);
        // The name is also written to the stored preferences under the profile-specific key.
        Assert.Equal("Tester", PlayerPrefs.GetString("DP_1_Arcade_UserNameFacebook"));
        // A null account name falls back to the default again.
        FacebookAndroid.AccountName = null;
        SocialManager.FacebookSaveUserName();
        Assert.Equal("The user", GameController.Profile.UserNameFacebook);
    }
}
