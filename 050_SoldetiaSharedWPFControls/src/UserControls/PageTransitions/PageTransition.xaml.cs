using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Soldetia.Shared.WPF.Lib;


namespace Soldetia.Shared.WPF.Controls.UserControls.PageTransitions
{
    /// <summary>
    /// Interaction logic for PageTransition.xaml
    /// </summary>

    /*------------------------------
     * Explanation:
     * PageTransition.xaml의 CodeBehind 파일입니다.
     * ------------------------------*/

    public partial class PageTransition : UserControl
    {
        /// <summary>
        /// 새로운 PageTransition타입이 할당되었을 때, 
        /// 할당된 타입에 따른 다른 애니메이션을 연출해줍니다.
        /// </summary>
        public static readonly DependencyProperty TransitionTypeProperty =
            DependencyProperty.Register("TransitionType", typeof(PageTransitionType), typeof(PageTransition),
                                        new PropertyMetadata(PageTransitionType.SlideAndFade));


        /// <summary>
        /// The change callback runs Spin. It fires only when the value actually changes, not on
        /// every set.
        /// </summary>
        public static readonly DependencyProperty FrontVisibleProperty =

            // _frontVisible 값이 바뀌었을 떄, OnFrontVisibleChanged를 호출합니다.
            DependencyProperty.Register("FrontVisible", typeof(bool), typeof(PageTransition), new PropertyMetadata(true, OnFrontVisibleChanged));

        /// <summary>
        /// ShowPage enqueues onto this queue and ShowNextPage dequeues from it. When several pages
        /// are queued before an Out animation ends, they are shown in request order, so the last
        /// one stays.
        /// </summary>
        private readonly Queue<UserControl> _pages = new Queue<UserControl>();
        private UserControl _backElement;

        private UserControl _frontElement;

        /// <summary>
        /// PageTransition.xaml 생성자입니다.
        /// </summary>
        public PageTransition()
        {
            InitializeComponent();
            Loaded += OnLoadTransition;
        }

        // #Slot 
        public UIElement CurrentPage { get; set; }

        public PageTransitionType TransitionType
        {
            get { return (PageTransitionType)GetValue(TransitionTypeProperty); }
            set { SetValue(TransitionTypeProperty, value); }
        }

        public bool FrontVisible
        {
            get { return (bool)GetValue(FrontVisibleProperty); }
            set { SetValue(FrontVisibleProperty, value); }
        }

        // PageTransition의 Spin을 호출하고, 애니메이션 연출을 트리거합니다.
        private static void OnFrontVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PageTransition).Spin((bool)e.NewValue);
        } // new value = front visible

        /// <summary>
        /// 현재 페이지 전환의 Front(앞쪽)에 있는 UserControl타입의 페이지입니다.
        /// </summary>
        public UserControl Front
        {
            get { return _frontElement; }
            set { _frontElement = value; }
        }
        /// <summary>
        /// 현재 페이지 전환의 Back(뒷쪽)에 있는 UserControl타입의 페이지입니다.
        /// </summary>
        public UserControl Back
        {
            get { return _backElement; }
            set { _backElement = value; }
        }

        // #Nav
        public event NavigatedEventHandler Navigated;

        // #Nav #Slot
        private void OnLoadTransition(object sender, RoutedEventArgs e)
        {
            // The default is already true, so this triggers Spin only if FrontVisible was set to
            // false before load.
            FrontVisible = true;
        }

        // #Nav #Slot #Stack
        /// <summary>
        /// PageTransition의 스택에 새로운 UserControl타입의 페이지를 넘겨 받아, 해당 애니매이션을 실행합니다.
        /// </summary>
        /// <param name="newPage">PageTransition스택에 추가할 UserControl타입의 새로운 페이지</param>
        public void ShowPage(UserControl newPage)
        {
            // The page is queued before the background task, so it is in the queue when
            // ShowNewPage runs.
            _pages.Enqueue(newPage);

            // Task thread 에서 ShowNewPage메소드를 실행합니다. 
            Task.Factory.StartNew(ShowNewPage);
            // Raised at once on the caller's thread, before the new page is placed in
            // ContentPresenter or animated.
            if (Navigated != null)
                Navigated(this, new NavigatedEventArgs(newPage));
        }

        // #Method #Stack
        /// <summary>
        /// PageTransition스택에 새로운 페이지를 할당할 때, & 할당 후 실제로 애니메이션 구현을 위해 이동시키는 메소드입니다.
        /// </summary>
        private void ShowNewPage()
        {
            // This Dispatcher defines that all its operations 
            // are performed on the UI thread that owns it.
            Dispatcher.Invoke(() =>
            {

                // This runs on the UI thread through the dispatcher. If the content is not a
                // UserControl, nothing is unloaded and the queued page stays in the queue.
                if (ContentPresenter.Content != null)
                {
                    var nowPage = ContentPresenter.Content as UserControl;
                    if (nowPage != null)
                    {
                        // Detached because ShowNextPage attaches it on every show. Front and Back
                        // are shown repeatedly and would otherwise collect duplicate handlers.
                        nowPage.Loaded -= OnPageLoaded;

                        // 나가는 애니메이션이 끝나면 OnPageCompleted에서 다음 페이지를 표시합니다.
                        UnloadPage(nowPage);
                    }
                }
                else
                {
                    // 현재 페이지가 없다면 바로 다음 페이지를 표시합니다.
                    ShowNextPage();
                }
            });
        }

        // #Method #Stack
        /// <summary>
        /// 스택에서 다음 페이지를 꺼내 표시하는 메소드입니다.
        /// </summary>
        private void ShowNextPage()
        {
            // Dequeue throws on an empty queue. Every call here follows an enqueue in ShowPage.
            var newPage = _pages.Dequeue();
            newPage.Loaded += OnPageLoaded;
            ContentPresenter.Content = newPage;
        }

        // #Method #Stack #Storyboard
        private void UnloadPage(UserControl page)
        {
            // The key is the TransitionType name plus "Out", e.g. SlideAndFadeOut, and the
            // resource must exist. Completed is attached to a copy so the shared resource gains no
            // handler per transition.
            var ologStory = ((Storyboard)Resources[string.Format("{0}Out", TransitionType)]).Clone();
            ologStory.Completed += OnPageCompleted;
            ologStory.Begin(ContentPresenter);
        }

        // #Method #Stack #Storyboard
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // The In storyboard is optional. Without one, no animation runs, but CurrentPage is
            // still recorded.
            var inStory = Resources == null ? null : Resources[string.Format("{0}In", TransitionType)] as Storyboard;
            if (inStory != null)
                inStory.Begin(ContentPresenter);

            CurrentPage = sender as UserControl;
        }

        // #Method #Stack
        private void OnPageCompleted(object sender, EventArgs e)
        {
            // The old page leaves the visual tree only after its Out animation has completed.
            ContentPresenter.Content = null;
            ShowNextPage();
        }

        // #Method #Stack #Storyboard
        /// <summary>
        /// Spin 전환 타입을 설정하고 Front 또는 Back 페이지를 표시합니다.
        /// </summary>
        /// <param name="front">FrontVisible이 New Value에 대해 true인 경우, Forward상태의 Front(앞 부분)를 호출합니다.</param>
        public void Spin(bool front)
        {
            // Spin needs both faces assigned. Otherwise a FrontVisible change shows nothing.
            if (Front == null)
                return;
            if (Back == null)
                return;

            // Set before ShowPage so the Out and In storyboard keys follow the spin direction.
            TransitionType = front ? PageTransitionType.SpinForward : PageTransitionType.Spinbacker;

            ShowPage(front ? Front : Back);
        }

        // These are all for EventArgs

        /// <summary>
        /// 페이지가 옮겨질 때 쓰는 Eventhandler에 인자를 전달하기 위한 클래스입니다.
        /// </summary>
        public class NavigatedEventArgs
        {
            /// <summary>
            /// 옮겨진 UserControl타입 페이지입니다.
            /// </summary>
            public readonly UserControl Page;

            /// <summary>
            /// 옮겨진 UserControl타입 페이지를 전달하여 PageTransition.NavigatedEventArgs 인스턴스를 생성합니다.
            /// </summary>
            /// <param name="us"></param>
            public NavigatedEventArgs(UserControl us)
            {
                Page = us;
            }
        }

        /// <summary>
        /// PageTransition에서 사용될 Navigated Eventhandler의 형식입니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void NavigatedEventHandler(object sender, NavigatedEventArgs e);

    }
}
