using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace WebBe.Views
{
    public class WebBeViewMain : CarouselPage
    {
        private List<ContentPage> list_cp = new List<ContentPage>();
		private WebPage wpage;                              // Web page content
		private int DefaultWaitSeconds = 3;                 // second - 최초 기본값
		private int idx = 0;                                // 현재 선택 된 페이지 인덱스
		private int WaitSeconds = 0;                        // second - 현재 페이지의 대기 시간 (Tap 될 경우 표시 시간 조절)
		private int CurrentWaitSeconds = 0;                 // 현재 페이지의 표시된 대기 시간
		private bool TimerEnable = true;                    // 페이지 표시 시간 체크 타이머 활성화

		public int TapQuit = 0;

		public WebBeViewMain(int InDefaultWaitSecond)
        {
            DefaultWaitSeconds = InDefaultWaitSecond;
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();

			TimerEnable = true;
			ReStartTimer();

		}

		protected override void OnDisappearing()
		{
			TimerEnable = false;                // Main 페이지가 아닌 다른 페이지로 넘어가면 타이머 비활성화
			base.OnDisappearing();
		}

		protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
			CurrentWaitSeconds = 0;
			idx = list_cp.IndexOf(CurrentPage);		// 직접 넘긴 페이지부터 다음 페이지 계산

		}

		protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
		}

#if true       // Page Init
		public void Init()
		{
			/// 여기서 몇개 페이지를 보여줄지 결정하여 contents 상자만든다..
			/// 
			int T_INDEX_WEBPAGE = 0;
			int T_INDEX_SETTINGPAGE = 1;
			int T_INDEX_SETTINGPAGE2 = 2;

			wpage = new WebPage();

			/************************* 언어 설정창 SettingPage 생성 *************************/
			SettingPage sPage = new SettingPage();
			SettingPage2 sPage2 = new SettingPage2();
			WS.sp = sPage;
			WS.sp2 = sPage2;
			WS.wpage = wpage;

			int screen_height = (int)WS.GetScreenSize().y;
			int screen_width = (int)WS.GetScreenSize().x;

			Thickness th = new Thickness();
			for (int i = 0; i < 3; i++)     // html image 가 i = 0 부터 시작이니 맞추기 위해 0 부터 시작..
			{
				/// 페이지 생성
				Grid grid = new Grid()
				{
					VerticalOptions = LayoutOptions.Fill,
					BackgroundColor = Color.White,
				};

				if (i == T_INDEX_WEBPAGE)
				{
					// WebPage - Home 버튼 들어간 WebPage 생성
					wpage.SetSize(screen_width, screen_height);
					grid.Children.Add(wpage.Content);
				}
				else if (i == T_INDEX_SETTINGPAGE)
				{
					// SettingPage - 언어 설정 SettingPage 생성
					sPage.Init();
					sPage.SetSize(screen_width, screen_height);
					grid.Children.Add(sPage.Content);
				}
				else if (i == T_INDEX_SETTINGPAGE2)
				{
					// SettingPage - 언어 설정 SettingPage 생성
					sPage2.SetSize(screen_width, screen_height);
					grid.Children.Add(sPage2.Content);
				}
				// 페이지 원하는 만큼 추가.. -ㅁ-......
				else
				{

				}

				// 컨텐츠 생성....
				ContentPage cp = new ContentPage
				{
					Padding = th,
					Content = new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						BackgroundColor = Color.FromRgb(0.98, 0.98, 0.98),
						Children = { grid }
					}
				};
				list_cp.Add(cp);
				Children.Add(cp);
			}
		}

		private void AddGesture(Grid grid)
		{
		}
#endif




#if true

		/// <summary>
		/// Carousel Page에서 화면 체크(Playing) 시간을 설정
		/// </summary>
		public void ReStartTimer()
		{
			if (DefaultWaitSeconds == 0)            // default 값이 0이면 페이지 넘어감 체크 안함..
			{
				TimerEnable = false;				// Default Setting 에서 0초라면 무조건 Main Page 에 체류
				return;
			}

			Device.StartTimer(TimeSpan.FromSeconds(0.2), () =>			// 페이지 타이머(체류시간 체크)
			{
				if (TimerEnable)											//Main 페이지 이면..
				{


#if true
					TapQuit--;
					if (TapQuit < 0)
						TapQuit = 0;

#endif



					// Current 시간 체크..
					CurrentWaitSeconds++;					// 0.2초마다 1 증가, 1초 = 5
					if (CurrentWaitSeconds > WaitSeconds * 5)
					{
						idx++;                  // 다음 페이지 인덱스 설정

						if (idx >= list_cp.Count)
						{
							idx = 0;
						}

						if (list_cp.Count > 0)
						{
							CurrentPage = list_cp[idx];

							// UI 에서 설정한 대기 시간 적용
							WaitSeconds = DefaultWaitSeconds;
						}

						CurrentWaitSeconds = 0;
					}
				}

				return TimerEnable;
			});
		}

		/// <summary>
		/// Go to page.
		/// </summary>
		/// <param name="idx">The index idx.</param>
		public void GoToPage(int idx)
		{
			int len = Children.Count;
			if (idx < 0 || len < 2)				// Page 가 2개 이상일때만 이동
			{
				return;
			}

			int outidx = idx;

			if (outidx >= len)
			{
				outidx = 0;
			}
			CurrentPage = Children[outidx];
		}

#endif


		
	    public void AddSamplePage()
	    {
#if true

		    Thickness th = new Thickness();
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					th = new Thickness(0, 40, 0, 0);
					break;
				case Device.Android:
					th = new Thickness(0, 40, 0, 0);
					break;
				default:        // Device.UWP
					th = new Thickness(0, 0, 0, 0);
					break;
			}

			ContentPage cp = new ContentPage
		    {
				Padding = th,
				Content =  new StackLayout
				{
					Children =
					{
						new Label
						{
							Text = "Red",
							FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)),
							HorizontalOptions = LayoutOptions.Center
						},
						new BoxView
						{
							Color = Color.Red,
							WidthRequest = 200,
							HeightRequest = 200,
							HorizontalOptions = LayoutOptions.Center,
							VerticalOptions = LayoutOptions.CenterAndExpand
						}
					}
				}
		    };

		    ContentPage cp2 = new ContentPage
		    {
				Padding = th,
				Content =  new StackLayout
				{
					Children =
					{
						new Label
						{
							Text = "Green",
							FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)),
							HorizontalOptions = LayoutOptions.Center
						},
						new BoxView
						{
							Color = Color.Green,
							WidthRequest = 200,
							HeightRequest = 200,
							HorizontalOptions = LayoutOptions.Center,
							VerticalOptions = LayoutOptions.CenterAndExpand
						}
					}
				}
			};



		    ContentPage cp3 = new ContentPage
		    {
				Padding = th,
				Content =  new StackLayout
				{
					Children =
					{
						new Label
						{
							Text = "Blue",
							FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)),
							HorizontalOptions = LayoutOptions.Center
						},
						new BoxView
						{
							Color = Color.Blue,
							WidthRequest = 200,
							HeightRequest = 200,
							HorizontalOptions = LayoutOptions.Center,
							VerticalOptions = LayoutOptions.CenterAndExpand
						}
					}

				}
		    };

		    Children.Add(cp);
		    Children.Add(cp2);
		    Children.Add(cp3);
#endif
		}


    }
}
