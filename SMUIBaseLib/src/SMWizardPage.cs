using System;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// A wizard page's place in the page chain: the page before it, the page after it and its panel.
    /// SMWizBase keeps one in each page control's Tag.
    /// </summary>
    public class SMWzPageMetadata
    {
        public SMWzPageMetadata m_wzNext;
        public SMWzPageMetadata m_wzPrev;
        public Control m_panelCurrent;

        public SMWzPageMetadata(Control panelCurrent)
        {
            m_panelCurrent = panelCurrent;
        }
    }

    /// <summary>
    /// A page of an SMWizBase wizard. NavigationID names the page's step in the wizard's step list;
    /// the Show* flags choose the wizard's buttons while the page shows, and the Action* methods are
    /// what those buttons do.
    /// </summary>
    public interface ISMWizardPage
    {
        string PageTitle { get; }
        string NavigationID { get; }
        bool ShowBack { get; }
        bool ShowNext { get; }
        bool ShowCancel { get; }
        bool ShowHelp { get; }
        bool ShowFinish { get; }

        void Initialize(SMWizBase smWz);
        void OnActivatePage();
        void ActionHelp();
        void ActionBack();
        void ActionNext();
        bool ActionFinish();
        bool ActionCancel();
    }
}
