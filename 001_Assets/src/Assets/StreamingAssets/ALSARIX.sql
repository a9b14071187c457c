CREATE TABLE Language (ID INTEGER PRIMARY KEY AUTOINCREMENT, Tips TEXT, Chinese TEXT, English TEXT, TChinese TEXT, Korean TEXT, Spanish TEXT, Portuguese TEXT, Japanese TEXT, German TEXT, Arabic TEXT, Preparation1 TEXT, Preparation2 TEXT);
CREATE TABLE ColorCode (ID INTEGER PRIMARY KEY AUTOINCREMENT, ColorCoded TEXT, ColorName TEXT, R INTEGER, G INTEGER, B INTEGER);
CREATE TABLE ModelAnimation (ID INTEGER PRIMARY KEY AUTOINCREMENT, ModelName TEXT, AnimationName TEXT, ChangAnimationName TEXT, IsChangeAudio INTEGER, ChangAudioName TEXT, AudioIsLoop INTEGER);
CREATE TABLE ScenePrefab (ID INTEGER PRIMARY KEY AUTOINCREMENT, TargetName TEXT, PrefabUrl TEXT, PrefabName TEXT, PrefabAudio TEXT, AudioIsLoop INTEGER);
CREATE TABLE TargetWithChartlet (ID INTEGER PRIMARY KEY AUTOINCREMENT, TargetName TEXT, ChartletName TEXT);
CREATE TABLE SpecialEffects (ID INTEGER PRIMARY KEY AUTOINCREMENT, ModelName TEXT, AnimationName TEXT, EffectName TEXT, IsPlay INTEGER, IsLoop INTEGER, DelayTime DECIMAL);

INSERT INTO Language (Tips, Chinese, English, Korean, Japanese, Preparation1) VALUES
('chuli', '正在识别，请稍候…', 'Recognising, please wait...', '인식 중이에요. 잠시만 기다려 주세요...', '認識中です。少し待ってね…', 'Reconnaissance en cours, patiente un peu...'),
('imageTips', '请把整张图片放进取景框内', 'Put the whole page inside the frame.', '페이지 전체를 프레임 안에 넣어 주세요.', 'ページ全体を枠の中に入れてね。', 'Place toute la page dans le cadre.'),
('jihuo1', '激活', 'Activate', '활성화', 'アクティベート', 'Activer'),
('jihuo2', '激活后即可解锁全部图片', 'Activate to unlock all the pages.', '활성화하면 모든 페이지를 쓸 수 있어요.', 'アクティベートするとすべてのページが使えます。', 'Active l''application pour débloquer toutes les pages.'),
('jihuotips', '这张图片需要激活后才能使用', 'This page needs to be activated.', '이 페이지는 활성화가 필요해요.', 'このページはアクティベートが必要です。', 'Cette page doit être activée.'),
('caiseTips', '图片还没有涂色，请涂色后再扫描', 'This page is not coloured yet. Please colour it and scan again.', '아직 색칠하지 않았어요. 색칠한 후 다시 스캔해 주세요.', 'まだ色がぬられていません。色をぬってからもう一度スキャンしてね。', 'La page n''est pas encore coloriée. Colorie-la et scanne-la de nouveau.'),
('exit', '再按一次退出', 'Press again to exit.', '한 번 더 누르면 종료돼요.', 'もう一度押すと終了します。', 'Appuie encore une fois pour quitter.'),
('help1', '第一步：打印一张涂色页', 'Step 1: Print a colouring page.', '1단계: 색칠 페이지를 인쇄해요.', 'ステップ1：ぬりえページを印刷しよう。', 'Étape 1 : imprime une page à colorier.'),
('help2', '第二步：用彩笔给图片涂上颜色', 'Step 2: Colour the page with your pens.', '2단계: 펜으로 페이지를 색칠해요.', 'ステップ2：ペンでページに色をぬろう。', 'Étape 2 : colorie la page avec tes feutres.'),
('help3', '第三步：点击开始，打开AR相机', 'Step 3: Tap Start to open the AR camera.', '3단계: 시작을 눌러 AR 카메라를 열어요.', 'ステップ3：スタートを押してARカメラを開こう。', 'Étape 3 : touche Démarrer pour ouvrir la caméra AR.'),
('help4', '第四步：让整张图片出现在屏幕中进行扫描', 'Step 4: Scan the page with all of it on the screen.', '4단계: 페이지 전체가 화면에 보이게 스캔해요.', 'ステップ4：ページ全体が画面に入るようにスキャンしよう。', 'Étape 4 : scanne la page en entier à l''écran.'),
('help5', '第五步：点击模型，和它一起玩吧', 'Step 5: Tap the models and play with them!', '5단계: 모델을 터치하고 함께 놀아요!', 'ステップ5：モデルをタップしていっしょに遊ぼう！', 'Étape 5 : touche les modèles et joue avec eux !'),
('wenxintishi1', '每玩20分钟，让眼睛休息一下', 'Rest your eyes every 20 minutes.', '20분마다 눈을 쉬게 해 주세요.', '20分ごとに目を休ませよう。', 'Repose tes yeux toutes les 20 minutes.'),
('wenxintishi2', '请在光线明亮的地方玩', 'Play in a well-lit place.', '밝은 곳에서 놀아요.', '明るい場所で遊ぼう。', 'Joue dans un endroit bien éclairé.'),
('wenxintishi3', '玩的时候请坐端正', 'Sit up straight while you play.', '바른 자세로 앉아서 놀아요.', '正しい姿勢で座って遊ぼう。', 'Tiens-toi bien droit quand tu joues.'),
('wenxintishi4', '不要玩太久哦', 'Don''t play for too long.', '너무 오래 놀지 마세요.', '長い時間遊びすぎないでね。', 'Ne joue pas trop longtemps.'),
('wenxintishi5', '眼睛离屏幕要保持30厘米以上', 'Keep your eyes 30 cm or more from the screen.', '화면과 눈은 30cm 이상 떨어뜨려요.', '画面から目を30cm以上はなそう。', 'Garde tes yeux à 30 cm de l''écran au moins.'),
('wenxintishi6', '不要让强光直射图片', 'Keep strong light off the page.', '페이지에 강한 빛이 비치지 않게 해요.', 'ページに強い光が当たらないようにしよう。', 'Évite la lumière trop forte sur la page.'),
('wenxintishi7', '扫描时请拿稳手机', 'Hold the phone steady while scanning.', '스캔할 때 휴대폰을 흔들리지 않게 잡아요.', 'スキャンするときはスマホをしっかり持とう。', 'Tiens le téléphone bien stable pour scanner.'),
('wenxintishi8', '请把图片平放', 'Lay the page flat.', '페이지를 평평하게 놓아요.', 'ページを平らに置こう。', 'Pose la page bien à plat.'),
('wenxintishi9', '颜色涂得越鲜艳，效果越好', 'Bright colours look best.', '밝은 색으로 칠하면 더 멋져요.', 'あざやかな色でぬるともっときれいだよ。', 'Les couleurs vives rendent mieux.'),
('wenxintishi10', '多看看远处，放松眼睛', 'Look far away to relax your eyes.', '먼 곳을 보며 눈을 쉬게 해요.', '遠くを見て目を休めよう。', 'Regarde au loin pour reposer tes yeux.'),
('wenxintishi11', '记得多眨眨眼睛', 'Remember to blink often.', '눈을 자주 깜빡여요.', 'まばたきを忘れずにね。', 'Pense à cligner souvent des yeux.'),
('wenxintishi12', '不要躺着玩手机', 'Don''t play lying down.', '누워서 하지 마세요.', '寝転んで遊ばないでね。', 'Ne joue pas allongé.'),
('wenxintishi13', '不要在黑暗中玩', 'Don''t play in the dark.', '어두운 곳에서 하지 마세요.', '暗い所で遊ばないでね。', 'Ne joue pas dans le noir.'),
('wenxintishi14', '走路时不要玩手机', 'Don''t play while walking.', '걸으면서 하지 마세요.', '歩きながら遊ばないでね。', 'Ne joue pas en marchant.'),
('wenxintishi15', '和爸爸妈妈一起玩吧', 'Play together with your parents.', '엄마 아빠와 함께 놀아요.', 'パパやママといっしょに遊ぼう。', 'Joue avec tes parents.'),
('wenxintishi16', '涂完色要收好画笔', 'Put your pens away after colouring.', '색칠이 끝나면 펜을 정리해요.', 'ぬり終わったらペンを片づけよう。', 'Range tes feutres après le coloriage.'),
('wenxintishi17', '涂色后记得洗手', 'Wash your hands after colouring.', '색칠한 후에는 손을 씻어요.', 'ぬり終わったら手を洗おう。', 'Lave-toi les mains après le coloriage.'),
('wenxintishi18', '也要多到户外运动', 'Go outside and play sports too.', '밖에서 운동도 해요.', '外で体も動かそう。', 'Va aussi jouer dehors.'),
('wenxintishi19', '音量不要太大，保护耳朵', 'Keep the volume low to protect your ears.', '귀를 위해 소리를 작게 해요.', '耳のために音量は小さめにね。', 'Baisse le son pour protéger tes oreilles.'),
('wenxintishi20', '睡觉前不要玩手机', 'Don''t play before bedtime.', '자기 전에는 하지 마세요.', '寝る前は遊ばないでね。', 'Ne joue pas avant de dormir.'),
('wenxintishi21', '保持摄像头干净', 'Keep the camera lens clean.', '카메라 렌즈를 깨끗하게 해요.', 'カメラのレンズをきれいにしよう。', 'Garde l''objectif de la caméra propre.'),
('wenxintishi22', '吃饭时不要玩', 'Don''t play while eating.', '밥 먹을 때는 하지 마세요.', 'ごはん中は遊ばないでね。', 'Ne joue pas en mangeant.'),
('wenxintishi23', '休息时多喝水', 'Drink some water when you rest.', '쉴 때 물을 마셔요.', '休むときは水を飲もう。', 'Bois de l''eau pendant les pauses.');

INSERT INTO ScenePrefab (TargetName, PrefabUrl, PrefabName, PrefabAudio, AudioIsLoop)
SELECT column1, 'Prefabs/' || column1, column2, 'Sounds/' || column1, 1 FROM (VALUES
('spire', 'spire'), ('Plane', 'Plane'), ('applecat', 'AppleCat'), ('traffic', 'TrafficLights'),
('basketball', 'Basketball'), ('hetang', 'Hetang'), ('butterfly', 'Butterfly'), ('fairy', 'LittleFairy'),
('sunflower', 'SunFlower'), ('yongmei', 'Yongmei'), ('aquarium', 'Aquarium'), ('magician', 'Magician'),
('yueqi', 'Yueqi'), ('race', 'Car'), ('firedragon', 'Firedragon'), ('pterosaur', 'Pterosaur'));

INSERT INTO TargetWithChartlet (TargetName, ChartletName) SELECT TargetName, TargetName || '_tex' FROM ScenePrefab;

INSERT INTO SpecialEffects (ModelName, AnimationName, EffectName, IsPlay, IsLoop, DelayTime) VALUES
('spire', 'Dance', 'All', 1, 1, 0),
('spire', 'Dance', 'stars', 0, 0, 0),
('spire', 'daiji', 'sparkle', 1, 0, 0.5);
