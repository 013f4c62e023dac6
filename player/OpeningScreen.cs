// The start (not Unity): builds the login scene "SignUp" as the scene would hold it.
using System.Collections.Generic;
using FitnessRun.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    /// <summary>
    /// Builds the sign-up scene's object tree in code and wires the controllers' fields by
    /// assignment. Build keeps the canvas inactive while it creates the panels, inputs and
    /// components, then activates it. Only the disclaimer panel starts active; the other panels
    /// start hidden. Panel, Label and Input each create a new GameObject and parent it to the given
    /// object.
    /// </summary>
    public static class OpeningScreen
    {
        /// <summary>Registered as the builder of scene "SignUp": made inactive, wired, then shown, as a scene loads.</summary>
        public static void Build()
        {
            var canvas = new GameObject("LoginCanvas");
            // Components added under an inactive canvas do not run Awake or OnEnable until the
            // canvas is activated, so every field assigned below is set before those methods run.
            canvas.SetActive(false);
            // This object is a root outside the canvas and is already active, so its component
            // starts at once.
            new GameObject("AnalyticsController").AddComponent<AnalyticsController>();

            GameObject disclaimer = Panel("DisclaimerScreen", canvas, true, "By going on you agree to the Terms of Use and the Privacy Policy.");
            GameObject login = Panel("Login", canvas, false, "Sign in or sign up.");
            disclaimer.AddComponent<DisclaimerScreen>().loginPanel = login;

            GameObject signIn = Panel("SignIn", canvas, false, "Sign in with your e-mail and password.");
            var userLogin = signIn.AddComponent<UserLogin>();
            signIn.AddComponent<ResetPasswordController>();
            userLogin.emailInput = Input("SignInEmail", signIn);
            userLogin.passwordInput = Input("SignInPassword", signIn);
            userLogin.forgotPassword = Panel("ForgotPasswordPanel", signIn, false, "Enter your e-mail to reset your password.");

            GameObject signUp = Panel("SignUp", canvas, false, "Sign up with your e-mail and a password of 8 characters or more.");
            var userSignUp = signUp.AddComponent<UserSignUp>();
            userSignUp.emailInput = Input("SignUpEmail", signUp);
            userSignUp.passwordInput = Input("SignUpPassword", signUp);

            // With null text, Panel adds no label; the alert's label is created on the next line
            // so AlertController can hold it.
            GameObject alert = Panel("AlertPanel", canvas, false, null);
            alert.AddComponent<AlertController>().alertText = Label("AlertText", alert, "");

            var panels = canvas.AddComponent<PanelSwitchController>();
            // The list holds only the login, sign-in and sign-up panels; the disclaimer, alert,
            // quit and feedback panels are not in it.
            panels.panelList = new List<GameObject> { login, signIn, signUp };
            panels.alertPanel = alert;
            canvas.AddComponent<LoginController>().AlertPopUp = alert;

            var back = canvas.AddComponent<BackBtnController>();
            back.screenHolder = new List<GameObject>();
            back.quitPanel = Panel("QuitPanel", canvas, false, "Do you want to quit?");
            back.feedbackPanel = Panel("FeedbackPanel", canvas, false, null);
            back.feedbackPanel.AddComponent<FeedBackFormController>();
            back.feedbackPanel.AddComponent<FeedbackSystem>().replyText = Input("ReplyText", back.feedbackPanel);
            back.feedbackLikePanel = Panel("FeedBackSystem", back.feedbackPanel, false, "Do you enjoy FitnessRun?");
            back.feedbackReplyPanel = Panel("FeedbackReplyPanel", back.feedbackPanel, false, "Tell us what to make better.");
            // This activation wakes the canvas components and the disclaimer panel; panels created
            // inactive stay hidden until something activates them.
            canvas.SetActive(true);
        }

        internal static GameObject Panel(string name, GameObject parent, bool active, string text)
        {
            var panel = new GameObject(name);
            panel.transform.SetParent(parent.transform, false);
            panel.SetActive(active);
            // Only null skips the label; an empty string still creates one.
            if (text != null) Label(name + "Text", panel, text);
            return panel;
        }

        internal static Text Label(string name, GameObject parent, string text)
        {
            var label = new GameObject(name).AddComponent<Text>();
            // Passing false keeps the new object's local position, rotation and scale instead of
            // preserving its world placement.
            label.transform.SetParent(parent.transform, false);
            label.text = text;
            return label;
        }

        internal static InputField Input(string name, GameObject parent)
        {
            var field = new GameObject(name).AddComponent<InputField>();
            field.transform.SetParent(parent.transform, false);
            return field;
        }
    }
}
