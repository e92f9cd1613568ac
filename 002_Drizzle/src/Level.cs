using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace Drizzle_Xbox_360
{
   enum AnimationType
   {
      Sheep,
      Elephant,
      Rabbit,
   }

   public struct LevelContentSettings
   {
      public int layers;
      public bool[] customClouds;
      public bool customFactory;
      public bool customTree;

      public LevelContentSettings(bool loadIt)
      {
         layers = 6;
         customClouds = new bool[4];
         for (int i = 0; i < 4; i++)
            customClouds[i] = false;
         customFactory = true;
         customTree = true;
      }
   }

    public class Level
    {
        public static List<LevelContentSettings> levelContentSettings;
        private List<Layer> layers = new List<Layer>();
        private List<Cloud> clouds = new List<Cloud>();
        private List<Monster> monsters = new List<Monster>();
        private bool popupMonsters;
        private int currentPopupMonsterIndex;
        public bool finished;
        public int levelNo;
        private LevelSoundData levelSound = new LevelSoundData();

        private int maxEleFleeingSpeed;
        private int maxRabbitFleeingSpeed;
        private int maxSheepFleeingSpeed;

        public int getCloudCount()
        {
           return clouds.Count;
        }
        public Cloud getCloud(int index)
        {
           return clouds[index];
        }

        public void load(int levelNum)
        {
            levelNo = levelNum;
            finished = false;

            LevelData ld = (LevelData)SynoRel.ContentLoader.getXML("Level"+levelNum);

            if (ld != null)
            {
               for (int i = 1; i < ld.layerNumber + 1; i++)
               {
                  layers.Add(new Layer());
                  if (ld.scrollSpeeds.Length >= ld.layerNumber)
                     layers[i - 1].setScrollSpeeds(ld.scrollSpeeds[i - 1], ld.levelXMax);
                  else
                     layers[i - 1].setScrollSpeeds(i * 0.1f, ld.levelXMax);
                  layers[i - 1].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-Layer" + layers.Count), 0, SynoRel.GameHelper.getScreenWidth(), 0, 0);
               }
               
               clouds.Add(new Cloud());
               clouds[0].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudBlue"));
               if (levelContentSettings[levelNum - 1].customClouds[0] == true)
                  clouds[0].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudBlue"));
               else
                  clouds[0].setTexture(SynoRel.ContentLoader.getTexture("DefaultCloudBlue"));
               clouds[0].setScrollSpeed(ld.cloudSpeed);
               clouds[0].setColour(0);
               clouds[0].setPosition(new Vector2(-SynoRel.ContentLoader.getTexture("RobotHarvey").Width, ld.groundHeight - SynoRel.ContentLoader.getTexture("RobotHarvey").Height - SynoRel.ContentLoader.getTexture("bluecloud").Height / 2));
               if (clouds.Count < ld.cloudCount) //Verify that there are enough clouds in the level script.
                  clouds.Add(new Cloud());
               clouds[1].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudGreen"));
               if (levelContentSettings[levelNum - 1].customClouds[1] == true)
                  clouds[1].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudGreen"));
               else
                  clouds[1].setTexture(SynoRel.ContentLoader.getTexture("DefaultCloudGreen"));
               clouds[1].setScrollSpeed(ld.cloudSpeed * 0.9f);
               clouds[1].setColour(1);
               clouds[1].setPosition(new Vector2(-SynoRel.ContentLoader.getTexture("RobotHarvey").Width, ld.groundHeight - SynoRel.ContentLoader.getTexture("RobotHarvey").Height - SynoRel.ContentLoader.getTexture("greencloud").Height / 2));
               if (clouds.Count < ld.cloudCount) //Verify that there are enough clouds in the level script.
                  clouds.Add(new Cloud());
               clouds[2].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudRed"));
               if (levelContentSettings[levelNum - 1].customClouds[2] == true)
                  clouds[2].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudRed"));
               else
                  clouds[2].setTexture(SynoRel.ContentLoader.getTexture("DefaultCloudRed"));
               clouds[2].setScrollSpeed(ld.cloudSpeed * 0.8f);
               clouds[2].setColour(2);
               clouds[2].setPosition(new Vector2(-SynoRel.ContentLoader.getTexture("RobotHarvey").Width, ld.groundHeight - SynoRel.ContentLoader.getTexture("RobotHarvey").Height - SynoRel.ContentLoader.getTexture("redcloud").Height / 2));
               if (clouds.Count < ld.cloudCount) //Verify that there are enough clouds in the level script.
                  clouds.Add(new Cloud());
               clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudYellow"));
               if (levelContentSettings[levelNum - 1].customClouds[3] == true)
                  clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level" + levelNum + "-CloudYellow"));
               else
                  clouds[3].setTexture(SynoRel.ContentLoader.getTexture("DefaultCloudYellow"));
               clouds[3].setScrollSpeed(ld.cloudSpeed * 0.7f);
               clouds[3].setColour(3);
               clouds[3].setPosition(new Vector2(-SynoRel.ContentLoader.getTexture("RobotHarvey").Width, ld.groundHeight - SynoRel.ContentLoader.getTexture("RobotHarvey").Height - SynoRel.ContentLoader.getTexture("yellowcloud").Height / 2));

               maxEleFleeingSpeed = ld.maxEleFleeingSpeed;
               maxRabbitFleeingSpeed = ld.maxRabbitFleeingSpeed;
               maxSheepFleeingSpeed = ld.maxSheepFleeingSpeed;
            }

            List<CloudData> cd = (List<CloudData>)SynoRel.ContentLoader.getXML("Level" + levelNum + "-CloudData");
            if (cd != null)
            {
               for (int i = 0; i < cd.Count; i++)
               {
                  Cloud c = clouds[cd[i].cloudColour];
                  if (c != null)
                     c.addStage(new Vector2((float)cd[i].destinationX, (float)cd[i].destinationY));
               }
            }

            List<MonsterData> mond = (List<MonsterData>)SynoRel.ContentLoader.getXML("Level" + levelNum + "-MonsterData");
            if (mond != null)
            {
               for (int l = 0; l < 4; l++)
               {
                  for (int i = 0; i < mond.Count; i++)
                  {
                     if (mond[i].monsterColour != l)
                        continue;
                     Monster m = null;
                     if (mond[i].type == 0)
                     {
                        m = new Rabbit();
                        m.setFleeingSpeed(maxRabbitFleeingSpeed);
                        int sourceX = (l) * (int)SynoRel.GameHelper.getScreenWidth(), sourceY = 0;
                        m.setTexture(SynoRel.ContentLoader.getExTexture("AnimalRabbit"), sourceX, sourceY);
                     }
                     else if (mond[i].type == 1) 
                     {
                        m = new Elephant();
                        m.setFleeingSpeed(maxEleFleeingSpeed);
                        int sourceX = (l) * (int)SynoRel.GameHelper.getScreenWidth(), sourceY = 0;
                        m.setTexture(SynoRel.ContentLoader.getExTexture("AnimalElephant"), sourceX, sourceY);
                     }
                     else
                     {
                        m = new Sheep();
                        m.setFleeingSpeed(maxSheepFleeingSpeed);
                        int sourceX = (l) * (int)SynoRel.GameHelper.getScreenWidth(), sourceY = 0;
                        m.setTexture(SynoRel.ContentLoader.getExTexture("AnimalSheep"), sourceX, sourceY);
                     }
                     if (m != null)
                     {
                        m.setTransparent(false, SynoRel.GameHelper.getScreenHeight());
                        Vector3 lastPos = new Vector3((float)mond[i].StartX, (float)mond[i].StartY, 0.0f);
                        m.setPosition(lastPos);
                        for (int j = 0; j < mond[i].Stages.Count; j++)
                        {
                           m.addStage(new Vector2((float)mond[i].Stages[j].X, (float)mond[i].Stages[j].Y), new Vector2((float)(mond[i].Stages[j].X - lastPos.X), (float)(mond[i].Stages[j].Y - lastPos.Y)));
                           lastPos = new Vector3((float)mond[i].Stages[j].X, (float)mond[i].Stages[j].Y, 0.0f);
                        }
                        m.setLoop(mond[i].LoopStage);
                        if (mond[i].PopupData.bPopupMonster == false)
                           monsters.Add(m);
                        else
                        {
                           m.setPopupInterval(mond[i].PopupData.iInterval);
                           m.setInvisibleInterval(mond[i].PopupData.iInvisibleInterval);
                           m.setNextPopupInterval();
                           popupMonsters = true;

                           int iFirstPop = 900000;

                           if (monsters.Count == 0)
                           {
                              monsters.Add(m);
                              currentPopupMonsterIndex = 0;
                           }
                           else
                           {
                              int iLowestPop = monsters[0].GetNextPopupInterval();
                              int iLowestPopIndex = 0;
                              for (int iIndex = 0; iIndex < monsters.Count; iIndex++)
                              {
                                 if (monsters[iIndex].GetNextPopupInterval() < iLowestPop)
                                 {
                                    iLowestPop = monsters[iIndex].GetNextPopupInterval();
                                    iLowestPopIndex = iIndex;
                                 }
                              }
                              if (m.GetNextPopupInterval() >= iLowestPop)
                              {
                                 monsters.Insert(iLowestPopIndex + 1, m);
                              }
                              else
                              {
                                 monsters.Insert(iLowestPopIndex, m);
                              }
                              currentPopupMonsterIndex = 0;
                           }
                        }
                     }
                  }
               }
            }
            for (int i = 0; i < layers.Count; i++)
            {
               layers[i].update(SynoRel.GameHelper.getGameTime());
            }
            if (StateManager.getCurrentState() == GameState.Tutorial)
            {
               if (levelNum == 1)
               {
                  setMonsterPath(1, 0, new Vector3(680.0f, 544.0f, 0.0f));
                  setMonsterPath(1, 1, new Vector3(448.0f, 392.0f, 0.0f));
                  setMonsterPath(1, 2, new Vector3(1422.0f, 392.0f, 0.0f));
                  setCloudPath(1, 0, new Vector3(-SynoRel.ContentLoader.getTexture("Level1-CloudBlue").Width, 520.0f, 0.0f));
                  setCloudPath(1, 3, new Vector3(960.0f, 298.0706f, 0.0f));
               }
               if (levelNum == 2)
               {
                  setMonsterPath(2, 0, new Vector3(232.0f, 440.0f, 0.0f));
                  setMonsterPath(2, 1, new Vector3(749.0f, 410f, 0.0f));
                  setMonsterPath(2, 2, new Vector3(1536.0f, 519.9999f, 0.0f));
                  setCloudPath(2, 2, new Vector3(960.0f, 563.0f, 0.0f));
                  setCloudPath(2, 3, new Vector3(960.0f, 487.0f, 0.0f));
               }
               if (levelNum == 3)
               {
                  finished = false;
                  setMonsterPath(3, 0, new Vector3(684f, 505f, 0.0f));
                  setMonsterPath(3, 1, new Vector3(3080f, 483.9999f, 0.0f));
                  setCloudPath(3, 1, new Vector3(-SynoRel.ContentLoader.getTexture("Level3-CloudGreen").Width, 632f, 0.0f));
                  setCloudPath(3, 3, new Vector3(-SynoRel.ContentLoader.getTexture("Level3-CloudYellow").Width, 449f, 0.0f));
               }
               if (levelNum == 4)
               {
                  finished = false;
                  setMonsterPath(4, 0, new Vector3(245f, 439f, 0.0f));
                  setCloudPath(4, 2, new Vector3(-SynoRel.ContentLoader.getTexture("Level4-CloudRed").Width, 576.0f, 0.0f));
               }
               if (levelNum == 5)
               {
                  finished = false;
                  setMonsterPath(5, 0, new Vector3(232f, 416f, 0.0f));
                  setCloudPath(5, 3, new Vector3(-SynoRel.ContentLoader.getTexture("Level5-CloudYellow").Width, 536.0f, 0.0f));
               }
            }

            levelSound.LoadLevel(levelNum);
        }

        public float getMaxPopupDelay()
        {
           int iMax = 0;
           for (int i = 0; i < monsters.Count; i++)
           {
              if (iMax < monsters[i].GetNextPopupInterval())
                 iMax = monsters[i].GetNextPopupInterval();
           }
           return (iMax * 0.001f);
        }

        public void update(GameTime gameTime)
        {
            if (popupMonsters == false)
            {
               for (int i = 0; i < monsters.Count; i++)
               {
                  monsters[i].update(gameTime);
               }
            }
            else
            {
               monsters[currentPopupMonsterIndex].update(gameTime);
               int currentInterval = monsters[currentPopupMonsterIndex].GetNextPopupInterval();
               for (int i = 0; i < monsters.Count; i++)
               {
                  monsters[i].decreaseNextPopupInterval(currentInterval);
               }
               monsters[currentPopupMonsterIndex].resetPopupToNextInterval();              
               currentPopupMonsterIndex = 0;
            }

            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].update(gameTime);
            }

            for (int i = 0; i < clouds.Count; i++)
            {
                clouds[i].update(gameTime);
            }

            levelSound.update(gameTime);
        }

        public void render(GameTime gameTime)
        {
            for (int i = 0; i < layers.Count; i++)
            {
               if (layers[i] != null)
                  layers[i].render(SynoRel.GameHelper.getSpriteBatch());
            }

            for (int i = 0; i < clouds.Count; i++)
            {
               if (clouds[i] != null)
                  clouds[i].render(gameTime);
            }

            for (int i = 0; i < monsters.Count; i++)
            {
               if (monsters[i] != null)
                  monsters[i].render(gameTime);
            }
        }

        public void resetLevel()
        {
           for (int i = 0; i < monsters.Count; i++)
           {
              monsters[i].resetLevel();
           }
        }

        public int getMonsterCount()
        {
           return monsters.Count;
        }

        public Monster getMonster(int index)
        {
           return monsters[index];
        }

        public void setMonsterPath(int level, int type, Vector3 position)
        {
           int sourceX = (type) * (int)SynoRel.GameHelper.getScreenWidth(), sourceY = 0;
           switch (level)
           {
              case 1:
                 for (int i = 0; i < 3; i++)
                 {
                    monsters.Add(new Rabbit());
                    monsters[0+i].setPosition(new Vector3(680.0f, 544.0f, 0.0f));
                    monsters[0+i].setTexture(SynoRel.ContentLoader.getExTexture("AnimalRabbit"), sourceX, sourceY);
                    monsters[0+i].setTransparent(false, 720.0f);
                    monsters[0+i].setFleeingSpeed(800);
                 }
                 if (type == 0)
                 {
                    monsters[0+type].addStage(new Vector2(896.0f, 658.0f), new Vector2(216.0f, 114.0f));
                    monsters[0+type].addStage(new Vector2(748.0f, 544.0f), new Vector2(-148.0f, -114.0f));
                    monsters[0+type].addStage(new Vector2(596.0f, 544.0f), new Vector2(-152.0f, 0.0f));
                    monsters[0+type].setLoop(1);
                 }
                 if (type == 1)
                 {
                    monsters[0+type].addStage(new Vector2(448.0f, 392.0f), new Vector2(-232.0f, -152.0f));
                    monsters[0+type].addStage(new Vector2(211.0f, 392.0f), new Vector2(-237.0f, 0.0f));
                    monsters[0+type].addStage(new Vector2(448.0f, 392.0f), new Vector2(237.0f, 0.0f));
                    monsters[0+type].addStage(new Vector2(396.0f, 392.0f), new Vector2(-52.0f, 0.0f));
                    monsters[0+type].setLoop(2);
                 }
                 if (type == 2)
                 {
                    //warning
                    Monster extraMonster = new Monster();
                    
                    extraMonster.setPosition(new Vector3(680.0f, 544.0f, 0.0f));
                    extraMonster.setTexture(SynoRel.ContentLoader.getTexture("WarningIcon"), 0, 0);
                    extraMonster.setTransparent(false, 720.0f);
                    extraMonster.addStage(new Vector2(1171f, 531.0f), new Vector2(491.0f, -13.0f));
                    monsters.Add(extraMonster);
                    monsters[1+type].addStage(new Vector2(1422.0f, 392.0f), new Vector2(974.0f, -152.0f));
                    monsters[1+type].addStage(new Vector2(1185.0f, 680.0f), new Vector2(-237.0f, 288.0f));
                    monsters[1+type].addStage(new Vector2(1422.0f, 392.0f), new Vector2(237.0f, -288.0f));
                    monsters[1+type].addStage(new Vector2(1370.0f, 392.0f), new Vector2(-52.0f, 0.0f));
                    monsters[1+type].setLoop(2);
                    if (StateManager.getCurrentState() == GameState.Tutorial)
                       monsters[1+type].setDeactivated(true);
                 }

                 break;
              case 2:
                 for (int i = 0; i < 3; i++)
                 {
                    monsters.Add(new Rabbit());
                    monsters[0+i].setPosition(new Vector3(232.0f, 440.0f, 0.0f));
                    monsters[0+i].setTexture(SynoRel.ContentLoader.getExTexture("AnimalRabbit"), sourceX, sourceY);
                    monsters[0+i].setTransparent(false, 720.0f);
                    monsters[0+i].setFleeingSpeed(800);
                 }
                 if (type == 0)
                 {
                    monsters[0+type].addStage(new Vector2(399.0f, 658.0f), new Vector2(167.0f, 114.0f));
                    monsters[0+type].addStage(new Vector2(248.0f, 433.0f), new Vector2(-151.0f, -225.0f));
                    monsters[0+type].addStage(new Vector2(399.0f, 658.0f), new Vector2(151.0f, 225.0f));
                    monsters[0+type].setLoop(1);
                 }
                 if (type == 1)
                 {
                    monsters[0+type].addStage(new Vector2(749.0f, 680.0f), new Vector2(517.0f, 270.0f));
                    monsters[0+type].addStage(new Vector2(975.0f, 409.0f), new Vector2(226.0f, -271.0f));
                    monsters[0+type].addStage(new Vector2(749.0f, 680.0f), new Vector2(-226.0f, 271.0f));
                    monsters[0+type].setLoop(1);
                 }
                 if (type == 2)
                 {
                    //warning
                    Monster extraMonster = new Monster();
                    extraMonster.setPosition(new Vector3(232.0f, 440.0f, 0.0f));
                    extraMonster.setTexture(SynoRel.ContentLoader.getTexture("WarningIcon"), 0, 0);
                    extraMonster.setTransparent(false, 720.0f);
                    extraMonster.addStage(new Vector2(1171f, 531.0f), new Vector2(939.0f, 91.0f));
                    monsters.Add(extraMonster);
                    monsters[1+type].addStage(new Vector2(1536.0f, 520.0f), new Vector2(1304.0f, 80.0f));
                    monsters[1+type].addStage(new Vector2(1656.0f, 650.0f), new Vector2(120.0f, 130.0f));
                    monsters[1+type].addStage(new Vector2(1544.0f, 404.0f), new Vector2(-112.0f, -246.0f));
                    monsters[1+type].addStage(new Vector2(1536.0f, 520.0f), new Vector2(-8.0f, 116.0f));
                    monsters[1+type].setLoop(2);
                    if (StateManager.getCurrentState() == GameState.Tutorial)
                       monsters[1+type].setDeactivated(true);
                 }
                 break;
              case 3:
                 for (int i = 0; i < 3; i++)
                 {
                    monsters.Add(new Elephant());
                    monsters[0+i].setPosition(new Vector3(684f, 505f, 0.0f));
                    monsters[0+i].setTexture(SynoRel.ContentLoader.getExTexture("AnimalElephant"), sourceX, sourceY);
                    monsters[0+i].setTransparent(false, 720.0f);
                    monsters[0+i].setFleeingSpeed(500);
                 }
                 if (type == 0)
                 {
                    monsters[0+type].addStage(new Vector2(908.0f, 658.0f), new Vector2(224.0f, 153.0f));
                    monsters[0+type].addStage(new Vector2(850.0f, 405.0f), new Vector2(-58.0f, -253.0f));
                    monsters[0+type].addStage(new Vector2(492.0f, 402.0f), new Vector2(-358.0f, -3.0f));
                    monsters[0+type].addStage(new Vector2(684f, 505f), new Vector2(192.0f, 103.0f));
                    monsters[0+type].setLoop(3);
                 }
                 if (type == 1)
                 {
                    monsters[0+type].addStage(new Vector2(980f, 641f), new Vector2(1156f, 560f));
                    monsters[0+type].addStage(new Vector2(1311f, 633f), new Vector2(331f, -8f));
                    monsters[0+type].addStage(new Vector2(1449f, 402f), new Vector2(138f, -231f));
                    monsters[0+type].addStage(new Vector2(3080f, 483.9999f), new Vector2(1631f, 81.9999f));
                    monsters[0+type].setLoop(3);
                 }
                 if (type == 2)
                 {
                    //warning
                    Monster extraMonster = new Monster();
                    extraMonster.setPosition(new Vector3(684f, 505f, 0.0f));
                    extraMonster.setTexture(SynoRel.ContentLoader.getTexture("WarningIcon"), 0, 0);
                    extraMonster.setTransparent(false, 720.0f);
                    extraMonster.addStage(new Vector2(1171f, 531.0f), new Vector2(487.0f, 26.0f));
                    monsters.Add(extraMonster);
                    monsters[1+type].addStage(new Vector2(1406.0f, 633.0f), new Vector2(1174.0f, 102.0f));
                    monsters[1+type].addStage(new Vector2(1372.0f, 406.0f), new Vector2(-34.0f, -227.0f));
                    monsters[1+type].addStage(new Vector2(2478.0f, 392.5f), new Vector2(1106.0f, -13.5f));
                    monsters[1+type].setLoop(3);
                    if (StateManager.getCurrentState() == GameState.Tutorial)
                       monsters[1+type].setDeactivated(true);
                 }
                 break;
              case 4:
                 for (int i = 0; i < 3; i++)
                 {
                    monsters.Add(new Sheep());
                    monsters[0+i].setPosition(new Vector3(245f, 439f, 0.0f));
                    monsters[0+i].setTexture(SynoRel.ContentLoader.getExTexture("AnimalSheep"), sourceX, sourceY);
                    monsters[0+i].setTransparent(false, 720.0f);
                    monsters[0+i].setFleeingSpeed(400);
                 }
                 if (type == 0)
                 {
                    monsters[0+type].addStage(new Vector2(410.0f, 658.0f), new Vector2(165.0f, 219.0f));
                    monsters[0+type].addStage(new Vector2(955.0f, 402.0f), new Vector2(545.0f, -256.0f));
                    monsters[0+type].setLoop(2);
                 }
                 if (type == 1)
                 {
                    monsters[0+type].addStage(new Vector2(890f, 402f), new Vector2(645f, -37f));
                    monsters[0+type].addStage(new Vector2(1557f, 402.9999f), new Vector2(667f, .9999f));
                    monsters[0+type].setLoop(2);
                 }
                 if (type == 2)
                 {
                    //warning
                    Monster extraMonster = new Monster();
                    extraMonster.setPosition(new Vector3(245f, 439f, 0.0f));
                    extraMonster.setTexture(SynoRel.ContentLoader.getTexture("WarningIcon"), 0, 0);
                    extraMonster.setTransparent(false, 720.0f);
                    extraMonster.addStage(new Vector2(1171f, 531.0f), new Vector2(926.0f, 92.0f));
                    monsters.Add(extraMonster);
                    monsters[1+type].addStage(new Vector2(1421.0f, 390.0f), new Vector2(1176.0f, -141.0f));
                    monsters[1+type].addStage(new Vector2(1536.0f, 628.9999f), new Vector2(115.0f, 238.9999f));
                    monsters[1+type].addStage(new Vector2(1897.0f, 398.9999f), new Vector2(361.0f, -230.0f));
                    monsters[1+type].setLoop(2);
                    if (StateManager.getCurrentState() == GameState.Tutorial)
                       monsters[1+type].setDeactivated(true);
                 }
                 break;
              case 5:
                 for (int i = 0; i < 3; i++)
                 {
                    monsters.Add(new Sheep());
                    monsters[0+i].setPosition(new Vector3(232f, 416f, 0.0f));
                    monsters[0+i].setTexture(SynoRel.ContentLoader.getExTexture("AnimalSheep"), sourceX, sourceY);
                    monsters[0+i].setTransparent(false, 720.0f); 
                    monsters[0+i].setFleeingSpeed(400);
                 }
                 if (type == 0)
                 {
                    monsters[0+type].addStage(new Vector2(261.0f, 380.0f), new Vector2(29.0f, -36.0f));
                    monsters[0+type].addStage(new Vector2(960.0f, 387.9999f), new Vector2(699.0f, 7.9999f));
                    monsters[0+type].addStage(new Vector2(827.0f, 646.9999f), new Vector2(-133.0f, 258.9999f));
                    monsters[0+type].setLoop(2);
                 }
                 if (type == 1)
                 {
                    monsters[0+type].addStage(new Vector2(410.0f, 658.0f), new Vector2(178.0f, 272.0f));
                    monsters[0+type].addStage(new Vector2(872f, 387.9999f), new Vector2(462f, -270.0001f));
                    monsters[0+type].addStage(new Vector2(1561f, 641.81f), new Vector2(689f, 253.81f));
                    monsters[0+type].setLoop(3);
                 }
                 if (type == 2)
                 {
                    //warning
                    Monster extraMonster = new Monster();
                    extraMonster.setPosition(new Vector3(232f, 416f, 0.0f));
                    extraMonster.setTexture(SynoRel.ContentLoader.getTexture("WarningIcon"), 0, 0);
                    extraMonster.setTransparent(false, 720.0f);
                    extraMonster.addStage(new Vector2(1171f, 560.0f), new Vector2(939.0f, 144.0f));
                    monsters.Add(extraMonster);
                    monsters[1+type].addStage(new Vector2(1397.0f, 655.0f), new Vector2(1165f, 95.0f));
                    monsters[1+type].addStage(new Vector2(1390.0f, 392.0f), new Vector2(-7f, -263.0f));
                    monsters[1+type].addStage(new Vector2(2254.0f, 392.0f), new Vector2(864f, 0f));
                    monsters[1+type].setLoop(3);
                    if (StateManager.getCurrentState() == GameState.Tutorial)
                       monsters[1+type].setDeactivated(true);
                 }
                 break;
           }
        }

        public void setCloudPath(int level, int colour, Vector3 position)
        {
           switch (level)
           {
              case 1:
                 switch (colour)
                 {
                    case 0:
                       clouds[0].setTexture(SynoRel.ContentLoader.getTexture("Level1-CloudBlue"));
                       clouds[0].setScrollSpeed(200);
                       clouds[0].setColour(0);
                       clouds[0].setPosition(position);
                       clouds[0].addStage(new Vector2(390.0f, 520.0f));
                       clouds[0].addStage(new Vector2(960f, 301f), new Vector2(570f, -219.0f));
                       clouds[0].addStage(new Vector2(1470.0f, 520.0f), new Vector2(510.0f, 219.0f));
                       break;
                    case 1:
                       clouds[1].setTexture(SynoRel.ContentLoader.getTexture("Level1-CloudGreen"));
                       clouds[1].setScrollSpeed(180);
                       clouds[1].setColour(1);
                       clouds[1].setPosition(position);
                       clouds[1].addStage(new Vector2(960.0f, 301f));
                       clouds[1].addStage(new Vector2(1440.0f, 520.0f), new Vector2(480.0f, 219.0f));
                       break;
                    case 2:
                       clouds[2].setTexture(SynoRel.ContentLoader.getTexture("Level1-CloudRed"));
                       clouds[2].setScrollSpeed(160);
                       clouds[2].setColour(2);
                       clouds[2].setPosition(position);
                       clouds[2].addStage(new Vector2(0.0f, 520.0f));
                       clouds[2].addStage(new Vector2(990.0f, 301f), new Vector2(990.0f, -219.0f));
                       clouds[2].addStage(new Vector2(1665.0f, 510f), new Vector2(675.0f, 209.0f));
                       break;
                    case 3:
                       clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level1-CloudYellow"));
                       clouds[3].setScrollSpeed(140);
                       clouds[3].setColour(3);
                       clouds[3].setPosition(position);
                       clouds[3].addStage(new Vector2(960f, 301f), new Vector2((float)(960 - -SynoRel.ContentLoader.getTexture("Level1-CloudYellow").Width), 299f));
                       clouds[3].addStage(new Vector2(130.0f, 510.0f), new Vector2(830.0f, 209.0f));
                       break;
                 }
                 break;
              case 2:
                 switch (colour)
                 {
                    case 2:
                       clouds[2].setTexture(SynoRel.ContentLoader.getTexture("Level2-CloudRed"));
                       clouds[2].setScrollSpeed(160);
                       clouds[2].setColour(2);
                       clouds[2].setPosition(position);
                       clouds[2].addStage(new Vector2(960f, 563f));
                       clouds[2].addStage(new Vector2(614f, 429f), new Vector2(-346f, -134f));
                       clouds[2].addStage(new Vector2(1470.0f, 429f), new Vector2(856f, 0.0f));
                       break;
                    case 3:
                       clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level2-CloudYellow"));
                       clouds[3].setScrollSpeed(140);
                       clouds[3].setColour(3);
                       clouds[3].setPosition(position);
                       clouds[3].addStage(new Vector2(960f, 521f), new Vector2(960f, -466.0f));
                       clouds[3].addStage(new Vector2(-SynoRel.ContentLoader.getTexture("Level2-CloudYellow").Width, 512f), new Vector2((float)(1922 + SynoRel.ContentLoader.getTexture("Level2-CloudYellow").Width), 0.0f));
                       break;
                 }
                 break;
              case 3:
                 switch (colour)
                 {
                    case 1:
                       clouds[1].setTexture(SynoRel.ContentLoader.getTexture("Level3-CloudGreen"));
                       clouds[1].setScrollSpeed(180);
                       clouds[1].setColour(1);
                       clouds[1].setPosition(new Vector3(-SynoRel.ContentLoader.getTexture("Level3-CloudGreen").Width, 632f, 0.0f));
                       clouds[1].addStage(new Vector2(960f, 299f), new Vector2(960 + SynoRel.ContentLoader.getTexture("Level3-CloudGreen").Width, -333f));
                       clouds[1].addStage(new Vector2(1463f, 302f), new Vector2(503f, 3f));
                       break;
                    case 3:
                       clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level3-CloudYellow"));
                       clouds[3].setScrollSpeed(140);
                       clouds[3].setColour(3);
                       clouds[3].setPosition(new Vector3(-SynoRel.ContentLoader.getTexture("Level3-CloudYellow").Width, 449f, 0.0f));
                       clouds[3].addStage(new Vector2(847f, 297f), new Vector2(847 + SynoRel.ContentLoader.getTexture("Level3-CloudYellow").Width, -152f));
                       clouds[3].addStage(new Vector2(1860f, 237f), new Vector2(1013f, -60f));
                       break;
                 }
                 break;
              case 4:
                 switch (colour)
                 {
                    case 3:
                       clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level4-CloudRed"));
                       clouds[3].setScrollSpeed(140);
                       clouds[3].setColour(3);
                       clouds[3].setPosition(new Vector3(-SynoRel.ContentLoader.getTexture("Level4-CloudRed").Width, 576.0f, 0.0f));
                       clouds[3].addStage(new Vector2(845.0f, 562f), new Vector2(845 + SynoRel.ContentLoader.getTexture("Level4-CloudRed").Width, -14));
                       clouds[3].addStage(new Vector2(877, 491), new Vector2(32.0f, -71.0f));
                       clouds[3].addStage(new Vector2(1940.0f, 490), new Vector2(1063, 0.0f));
                       break;
                 }
                 break;
              case 5:
                 switch (colour)
                 {
                    case 2:
                       clouds[2].setTexture(SynoRel.ContentLoader.getTexture("Level5-CloudRed"));
                       clouds[2].setScrollSpeed(160);
                       clouds[2].setColour(2);
                       clouds[2].setPosition(new Vector3(-SynoRel.ContentLoader.getTexture("Level5-CloudRed").Width, 536.0f, 0.0f));
                       clouds[2].addStage(new Vector2(840.0f, 433), new Vector2(840 + SynoRel.ContentLoader.getTexture("Level5-CloudRed").Width, -103));
                       clouds[2].addStage(new Vector2(1652, 400), new Vector2(812.0f, -33));
                       break;
                    case 3:
                       clouds[3].setTexture(SynoRel.ContentLoader.getTexture("Level5-CloudYellow"));
                       clouds[3].setScrollSpeed(140);
                       clouds[3].setColour(3);
                       clouds[3].setPosition(new Vector3(-SynoRel.ContentLoader.getTexture("Level5-CloudYellow").Width, 536.0f, 0.0f));
                       clouds[3].addStage(new Vector2(1845.0f, 532), new Vector2(1845 + SynoRel.ContentLoader.getTexture("Level5-CloudYellow").Width, -4));
                       clouds[3].addStage(new Vector2(2167.0f, 539), new Vector2(322f, 7f));
                       break;
                 }
                 break;
           }
        }
    }

    public class LevelSoundData
    {

       public void LoadLevel(int iLevel)
       {
          switch (iLevel)
          {
             case 1:
                System.Random r = new System.Random();
                if (r.NextDouble() >= 0.5)
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 1_LOOP");
                else
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 1_LOOP (2)");
                break;
             case 2:
                System.Random r2 = new System.Random();
                if (r2.NextDouble() >= 0.5)
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 2_LOOP");
                else
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 2_LOOP (2)");
                break;
             case 3:
                System.Random r3 = new System.Random();
                if (r3.NextDouble() >= 0.5)
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 3_LOOP");
                else
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 3_LOOP (2)");
                break;
             case 4:
                System.Random r4 = new System.Random();
                if (r4.NextDouble() >= 0.5)
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 4_LOOP");
                else
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 4_LOOP (2)");
                break;
             case 5:
                System.Random r5 = new System.Random();
                if (r5.NextDouble() >= 0.5)
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 5_LOOP");
                else
                   SoundListeners.createFixedListenerEmitter(40, new Vector3(769, 552, 0), DrizzleGame.soundBank, "Music_Level 5_LOOP (2)");
                break;
          }
       }

       public void LevelEnd()
       {
       }

       public void update(GameTime gameTime)
       {
       }
    }
}
